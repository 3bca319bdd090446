using DpackCollector.Models.ViewModels.Entities;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    /// <summary>
    /// Shows the operating system of the server behind a group's first disk. A non-group or a group
    /// without a usable first disk shows an empty string.
    /// </summary>
    public class ServerOperatingSystemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Get view model that is being displayed in the row:
            if (!(value is CollectionViewGroup))
            {
                return string.Empty;
            }
            else
            {
                CollectionViewGroup items = (CollectionViewGroup)value;
                DiskViewModel dvm;

                // Check that there is at least one object in the items collection and that it is a DiskViewModel
                if (items == null || items.Items == null || items.Items.Count < 1 || !(items.Items[0] is DiskViewModel))
                {
                    return string.Empty;
                }

                dvm = (DiskViewModel)items.Items[0];
                
                if (dvm == null || dvm.Disk == null || dvm.Disk.Server == null)
                {
                    return string.Empty;
                }
                
                // This can still be null if the server has no operating system set, which shows
                // blank.
                return dvm.Disk.Server.OperatingSystem;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
