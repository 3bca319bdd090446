using DpackCollector.Models.ViewModels.Entities;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    /// <summary>
    /// Shows the server name for a disk group, taken from the first DiskViewModel in the group. Any
    /// missing link gives an empty string.
    /// </summary>
    public class ServerNameConverter : IValueConverter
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

                if ( dvm == null || dvm.Disk == null || dvm.Disk.Server == null)
                {
                    return string.Empty;
                }

                return dvm.Disk.Server.Name;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
