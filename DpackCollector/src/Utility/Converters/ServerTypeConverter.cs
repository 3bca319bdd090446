using DotNetPLog;
using DpackCollector.Models.ViewModels.Entities;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    /// <summary>
    /// Gives a group the localized server-kind text from the first disk's server, using the same
    /// hypervisor, then virtual, then physical order as the icon converter.
    /// </summary>
    public class ServerTypeConverter : IValueConverter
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
                if (items.Items == null || items.ItemCount < 1 || !(items.Items[0] is DiskViewModel))
                {
                    return string.Empty;
                }
                
                dvm = (DiskViewModel)items.Items[0];

                // From the disk, get the server type. The type of the first server is used (they should all be the same type)
                if (dvm.Disk == null || dvm.Disk.Server ==null)
                {
                    return string.Empty;
                }

                Server rowServer = dvm.Disk.Server;

                // A hypervisor that is itself virtual is reported as a hypervisor.
                if (rowServer.HostsVMs)
                {
                    return Strings.GetString(Strings.StringIndex.HostTypeLabel_Hypervisor);
                }
                else if (rowServer.IsVirtual)
                {
                    return Strings.GetString(Strings.StringIndex.HostTypeLabel_Virtual);
                }
                else
                {
                    return Strings.GetString(Strings.StringIndex.HostTypeLabel_Physical);
                }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
