/*
 * Turns a connection status enum value into a fixed English label for one-way WPF binding. Any
 * value that is null or not a ConnectionStatusType gives null, so the bound text shows nothing.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    public class ADConnProgressLabelConverter : IValueConverter
    {
        #region Read-only Properties

        /// <summary>
        /// These labels are literal strings, unlike the other converters here, which read localized
        /// text from Strings.
        /// </summary>
        private static string FAILED { get { return "Failed"; }}

        private static string SKIPPED { get { return "Skipped"; } }

        private static string SUCCESS { get { return "Success"; } }

        private static string PENDING { get { return "Pending"; } }

        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || !(value is Enums.ConnectionStatusType))
            {
                return null;
            }
            else
            {
                Enums.ConnectionStatusType status = (Enums.ConnectionStatusType)value;

                switch (status)
                {
                    // A cancelled connection is labelled the same as a failed one.
                    case Enums.ConnectionStatusType.CANCELLED:
                    case Enums.ConnectionStatusType.FAILED:
                        return FAILED;
                    case Enums.ConnectionStatusType.PENDING:
                        return PENDING;
                    case Enums.ConnectionStatusType.SKIPPED:
                        return SKIPPED;
                    case Enums.ConnectionStatusType.SUCCESS:
                        return SUCCESS;
                    // Statuses without a case, such as IN_PROGRESS, give an empty label rather
                    // than null.
                    default:
                        return String.Empty;
                }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported; a two-way binding would throw here.
            throw new NotImplementedException();
        }
    }
}
