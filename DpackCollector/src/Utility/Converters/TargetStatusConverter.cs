using DotNetPLog;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    /// <summary>
    /// Turns a TargetStatus into a localized OK or error label. Null, unknown or other members give
    /// an empty string.
    /// </summary>
    public class TargetStatusConverter : IValueConverter
    {
        #region Read-only Properties

        private static string OK { get { return Strings.GetString(Strings.StringIndex.TargetStatusLabel_OK); } }

        private static string ERROR { get { return Strings.GetString(Strings.StringIndex.TargetStatusLabel_Error); } }

        #endregion

        #region IValueConverter Implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {           
            TargetStatus targetStatus;
            string convertedValue;

            // If value is null, return an empty string (so value won't show up in GUI):
            if (value == null)
            {
                return String.Empty;
            }

            // First, try to convert into string. If that fails, return empty string
            convertedValue = value.ToString();

            // Second, check that the value is defined by the TargetStatus enum. If not, return empty string:
            if (!Enum.IsDefined(typeof(TargetStatus), convertedValue))
            {
                return String.Empty;
            }

            // Third, parse the value into TargetStatus. If that fails, return empty string:
            if (!Enum.TryParse(convertedValue, out targetStatus))
            {
                return String.Empty;
            }

            // Fourth, return the string value of the type that is presented to the user
            switch (targetStatus)
            {
                case TargetStatus.TARGET_CONNECTED:
                    return OK;
                case TargetStatus.TARGET_ERROR:
                case TargetStatus.TARGET_COMMUNICATION_ERROR:
                    return ERROR;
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
