/*
 * Maps a target type to the pack URI path of its icon image: hypervisor, virtual machine or
 * physical server. It returns the path string, not a loaded image.
 */
using DpackCollector.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    public class TargetTypeImageConverter : IValueConverter
    {
        private const string PHYSICAL_SERVER = "/DpackCollector;component/Resources/PhyServer.png";
        private const string HYPERVISOR = "/DpackCollector;component/Resources/Hypervisor.png";
        private const string VIRTUAL_MACHINE = "/DpackCollector;component/Resources/VirtualMachine.png";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or empty value keeps this PHYSICAL default, so a blank target shows the
            // physical server icon.
            TargetType targetResult = TargetType.PHYSICAL;
            if (value != null && !string.IsNullOrEmpty(value.ToString()))
            {
                // Enum.TryParse is case-sensitive here: "VIRTUAL" matches but "virtual" does not.
                // When it fails, it sets targetResult to the enum's zero value, which then goes
                // through the switch like any other value.
                Enum.TryParse(value.ToString(), out targetResult);
            }
            switch (targetResult)
            {
                case TargetType.HYPERVISOR:
                    return HYPERVISOR;
                case TargetType.VIRTUAL:
                    return VIRTUAL_MACHINE;
                case TargetType.PHYSICAL:
                default:
                    return PHYSICAL_SERVER;
            }
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
