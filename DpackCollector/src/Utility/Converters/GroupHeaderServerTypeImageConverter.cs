using DpackCollector.Models.ViewModels.Entities;
using DotNetPLog;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    /// <summary>
    /// Picks the icon for a group header in a grouped disk list, based on the server of the group's
    /// first disk. The parameter "true" (any case) selects the white variant used for selected
    /// rows.
    /// </summary>
    public class GroupHeaderServerTypeImageConverter : IValueConverter
    {
        private const string PHYSICAL_SERVER = "/DpackCollector;component/Resources/PhyServer.png";
        private const string HYPERVISOR = "/DpackCollector;component/Resources/Hypervisor.png";
        private const string VIRTUAL_MACHINE = "/DpackCollector;component/Resources/VirtualMachine.png";
        private const string SELECTED_PHYSICAL_SERVER = "/DpackCollector;component/Resources/PhyServer-White.png";
        private const string SELECTED_HYPERVISOR = "/DpackCollector;component/Resources/Hypervisor-White.png";
        private const string SELECTED_VIRTUAL_MACHINE = "/DpackCollector;component/Resources/VirtualMachine-White.png";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the string form of the parameter counts, so a bool true and the string "True"
            // both select the white icons. Null, empty or any other text means not selected.
            bool parameterSelected = parameter != null && !string.IsNullOrEmpty(parameter.ToString()) && parameter.ToString().ToLower() == "true";

            // Anything that is not a group falls back to the physical server icon rather than
            // failing the binding.
            if(!(value is CollectionViewGroup))
            {
                return (parameterSelected) ? SELECTED_PHYSICAL_SERVER : PHYSICAL_SERVER;
                
            }

            CollectionViewGroup group = (CollectionViewGroup) value;

            // Only the first item is inspected, so every disk in a group is assumed to belong to
            // the same server. An empty group, or one whose first item is not a DiskViewModel,
            // gets the physical icon.
            if (group == null || group.Items == null || group.Items.Count < 1 || !(group.Items[0] is DiskViewModel))
            {
                return  (parameterSelected) ? SELECTED_PHYSICAL_SERVER : PHYSICAL_SERVER;
            }

            DiskViewModel item = (DiskViewModel)group.Items[0];

            if (item == null || item.Disk == null || item.Disk.Server == null)
            {
                return (parameterSelected) ? SELECTED_PHYSICAL_SERVER : PHYSICAL_SERVER;
            }

            Server serverInfo = item.Disk.Server;

            // HostsVMs is checked before IsVirtual, so a server that is both virtual and a host
            // shows the hypervisor icon.
            if (serverInfo.HostsVMs) //Is it a Hypervisor? check first because we can have CSV servers that aren't virtual, but host them.
            {
                return (parameterSelected) ? SELECTED_HYPERVISOR : HYPERVISOR;
            }
            else if (serverInfo.IsVirtual) //Is it a VM? we know it doesn't host so check this. 
            {
                return (parameterSelected) ? SELECTED_VIRTUAL_MACHINE : VIRTUAL_MACHINE;
            }
            else //just a regular physical, since we know its neither a virtual host nor virtual machine. CSVs can be hosts and not virts or virts and not hosts due to NPIV and RDMs
            {
                return (parameterSelected) ? SELECTED_PHYSICAL_SERVER : PHYSICAL_SERVER;
            }
        }


        /// <summary>
        /// The binding is one-way. Using it in a TwoWay binding throws when a value is written
        /// back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            
            throw new NotImplementedException();
        }
    }
}
