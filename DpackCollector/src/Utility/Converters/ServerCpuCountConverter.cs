using DpackCollector.Models.ViewModels.Entities;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    /// <summary>
    /// A group header shows the CPU count of the server behind the group's first disk row. Any
    /// missing link in that chain shows 0.
    /// </summary>
    public class ServerCpuCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Get view model that is being displayed in the row:
            if (!(value is CollectionViewGroup))
            {
                return 0;
            }
            else
            {
                CollectionViewGroup items = (CollectionViewGroup)value;
                DiskViewModel dvm;

                // Check that there is at least one object in the items collection and that it is a DiskViewModel
                if (items == null || items.Items == null || items.Items.Count < 1 || !(items.Items[0] is DiskViewModel))
                {
                    return 0;
                }

                dvm = (DiskViewModel)items.Items[0];
                  
                return dvm != null && dvm.Disk != null && dvm.Disk.Server != null ? dvm.Disk.Server.CpuCount : 0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
