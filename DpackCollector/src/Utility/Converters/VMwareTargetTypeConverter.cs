using DotNetPLog;
using DpackCollector.Utility.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    /// <summary>
    /// Turns a VMware target type into its localized heading. Anything else, including null, gives
    /// an empty string so nothing shows.
    /// </summary>
    public class VMwareTargetTypeConverter : IValueConverter
    {
        #region Read-only Properties

        /// <summary>
        /// Looked up on every access, so a change of UI language is picked up on the next
        /// conversion.
        /// </summary>
        private static string CLUSTER { get { return Strings.GetString(Strings.StringIndex.VMwareTargetTypeLabel_Cluster); } }

        private static string DATACENTER { get { return Strings.GetString(Strings.StringIndex.VMwareTargetTypeLabel_Datacenter); } }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string convertedValue;
            VMwareTargetType vmwareTargetType;

            // If value is null, return an empty string (so value won't show up in GUI):
            if (value == null)
            {
                return String.Empty;
            }

            // First, try to convert into string. If that fails, return empty string
            convertedValue = value.ToString();

            // Second, check that the value is defined by the VMwareTargetType enum. If not, return empty string:
            if (!Enum.IsDefined(typeof(VMwareTargetType), convertedValue))
            {
                return String.Empty;
            }

            // Third, parse the value into VMwareTargetType. If that fails, return empty string:
            if (!Enum.TryParse(convertedValue, out vmwareTargetType))
            {
                return String.Empty;
            }

            // Fourth, return the string value of the type that is presented to the user
            switch (vmwareTargetType)
            {
                case VMwareTargetType.CLUSTER:
                    return CLUSTER;
                case VMwareTargetType.DATACENTER:
                    return DATACENTER;
                default:
                    return String.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion // IValueConverter Implementation
    }
}
