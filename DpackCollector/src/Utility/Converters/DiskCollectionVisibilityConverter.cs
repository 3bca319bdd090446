/*
 * Decides whether an element bound to a disk list is shown, based on whether the list has any
 * items. The converter parameter selects which case counts as visible.
 */
using DpackCollector.Models.ViewModels.Entities;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    public class DiskCollectionVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility requestedVisibility = Visibility.Visible;
            bool requestShowForNoObjects;

            // The parameter must not be null, because ToString is called on it. If the text does
            // not parse, TryParse sets the out value to Visible.
            Enum.TryParse(parameter.ToString(), out requestedVisibility);

            requestShowForNoObjects = (requestedVisibility == Visibility.Visible);

            if (!(value is ObservableCollection<DiskViewModel>))
            {
                // A value of another type, including null, is handled like an empty list.
                return !requestShowForNoObjects ? Visibility.Visible : Visibility.Hidden;
            }

            // Get status of the collection:
            ObservableCollection<DiskViewModel> collection = (ObservableCollection<DiskViewModel>)value;
            bool collectionNotEmpty = collection != null && collection.Count > 0;
            
            // For example, a parameter of "Visible" with 3 disks gives Visible, and with 0 disks
            // gives Hidden. A parameter of "Hidden" gives the reverse.
            return  collectionNotEmpty == requestShowForNoObjects ? Visibility.Visible : Visibility.Hidden; 
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
