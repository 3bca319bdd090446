/*
 * Decides an enabled flag from a bound collection of Active Directory scan connection view models.
 * The result is true unless at least one connection is still pending or in progress.
 */
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Utility.Enums;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;


namespace DpackCollector.Utility.Converters
{
    public class ADConnectionsContinueEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Defaults to enabled, so null or any value that is not this exact collection type
            // leaves the control enabled.
            bool enabled = true;

            if (value != null && value is ObservableCollection<ActiveDirectoryScanResultConnectionViewModel>)
            {
                // ToList copies the items, so the search below runs over a snapshot of the
                // collection.
                var collection = (value as ObservableCollection<ActiveDirectoryScanResultConnectionViewModel>).ToList();

                // Any connection still at PENDING or IN_PROGRESS disables the button. An empty
                // collection leaves it enabled.
                enabled = (collection.FirstOrDefault(x => x.ConnectionStatusType == ConnectionStatusType.PENDING
                                                    || x.ConnectionStatusType == ConnectionStatusType.IN_PROGRESS) != null) == false;
            }

            return enabled;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
