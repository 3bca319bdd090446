using DotNetPLog;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    /// <summary>
    /// Turns a TargetProtocol into a localized heading. An already translated heading is passed
    /// through unchanged, so a value that has been converted once still displays.
    /// </summary>
    public class ProtocolConverter : IValueConverter
    {
        #region Read-only Properties

        private static string WINDOWS { get { return Strings.GetString(Strings.StringIndex.ProtocolTargetLabel_Windows); } }

        private static string LINUX { get { return Strings.GetString(Strings.StringIndex.ProtocolTargetLabel_Linux); } }

        private static string VMWARE { get { return Strings.GetString(Strings.StringIndex.ProtocolTargetLabel_VMware); } }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TargetProtocol protocol;
            string convertedValue;

            // If value is null, return an empty string (so value won't show up in GUI):
            if (value == null)
            {
                return String.Empty;
            }

            // First, try to convert into string. If that fails, return empty string
            convertedValue = value.ToString();

            // See if the string already is set to the converted text. If not, then convert it:
            if (new string[] { WINDOWS, LINUX, VMWARE }.Contains(convertedValue))
            {
                return convertedValue;
            }

            // Second, check that the value is defined by the TargetProtocol enum. If not, return empty string:
            if (!Enum.IsDefined(typeof(TargetProtocol), convertedValue))
            {
                return String.Empty;
            }

            // Third, parse the value into TargetProtocol. If that fails, return empty string:
            if (!Enum.TryParse(convertedValue, out protocol))
            {
                return String.Empty;
            }

            // Fourth, return the string value of the type that is presented to the user
            switch (protocol)
            {
                case TargetProtocol.PLOG_ADD_TARGET_WMI:
                    return WINDOWS;
                case TargetProtocol.PLOG_ADD_TARGET_SSH:
                    return LINUX;
                case TargetProtocol.PLOG_ADD_TARGET_VMWARE:
                    return VMWARE;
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
