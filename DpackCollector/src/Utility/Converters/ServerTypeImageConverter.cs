/*
 * Chooses a server icon URI from a Server's HostsVMs and IsVirtual flags. A binding parameter of
 * "true" switches to the white variants. Non-Server values fall back to the physical server icon.
 */
using DotNetPLog;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    public class ServerTypeImageConverter : IValueConverter
    {
        /// <summary>
        /// The paths are pack URIs into the DpackCollector assembly's Resources folder. They are
        /// returned as plain strings.
        /// </summary>
        const string PHYSICAL_SERVER = "/DpackCollector;component/Resources/PhyServer.png";
        const string HYPERVISOR = "/DpackCollector;component/Resources/Hypervisor.png";
        const string VIRTUAL_MACHINE = "/DpackCollector;component/Resources/VirtualMachine.png";

        /// <summary>
        /// These white variants are used only when the parameter is "true".
        /// </summary>
        const string SELECTED_PHYSICAL_SERVER = "/DpackCollector;component/Resources/PhyServer-White.png";
        const string SELECTED_HYPERVISOR = "/DpackCollector;component/Resources/Hypervisor-White.png";
        const string SELECTED_VIRTUAL_MACHINE = "/DpackCollector;component/Resources/VirtualMachine-White.png";

        #region IValueConverter Implementation

        /// <summary>
        /// The parameter text is lowercased before the comparison, so "True" and "TRUE" also select
        /// the white icons. Any other value, or none, selects the normal ones.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // If parameter has a value, and it is set to "true" (through Binding), then the Selected Images should be used in return URIs
            bool useSelectedImages =    parameter != null && 
                                        !String.IsNullOrEmpty(parameter.ToString()) && 
                                        parameter.ToString().ToLower() == "true";

            // Null and values of any other type land here, because "is" fails for them.
            if (!(value is Server))
            {
                // Invalid value. Just return a default value:
                if (useSelectedImages)
                {
                    return SELECTED_PHYSICAL_SERVER;
                }
                else
                {
                    return PHYSICAL_SERVER;
                }
            }
            else
            {
                // HostsVMs is tested before IsVirtual. A virtual server that also hosts VMs gets
                // the hypervisor icon, the same order ServerTypeConverter uses for its text label.
                Server server = (Server) value;

                // For each server type, calculate a return URI:
                if (server.HostsVMs)
                {
                    // Hypervisor
                    if (useSelectedImages)
                    {
                        return SELECTED_HYPERVISOR;
                    }
                    else
                    {
                        return HYPERVISOR;
                    }
                }
                else if (server.IsVirtual)
                {
                    // Virtual Machine
                    if (useSelectedImages)
                    {
                        return SELECTED_VIRTUAL_MACHINE;
                    }
                    else
                    {
                        return VIRTUAL_MACHINE;
                    }
                }
                else
                {
                    // Physical Server
                    if (useSelectedImages)
                    {
                        return SELECTED_PHYSICAL_SERVER;
                    }
                    else
                    {
                        return PHYSICAL_SERVER;
                    }
                }
            }
        }

        /// <summary>
        /// Only one-way bindings are supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion // IValueConverter Implementation
    }
}
