/*
 * Formats a TimeSpan as hours:minutes:seconds, with whole days added into the hours and
 * milliseconds dropped. A null value gives null.
 */
using DotNetPLog;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    public class TimeSpanDisplayConverter : IValueConverter
    {
        #region Read-only Properties

        private static string FAILED { get { return Strings.GetString(Strings.StringIndex.ConnectionStatusType_FAILED); } }

        private static string SKIPPED { get { return Strings.GetString(Strings.StringIndex.ConnectionStatusType_SKIPPED); } }

        private static string SUCCESS { get { return Strings.GetString(Strings.StringIndex.ConnectionStatusType_SUCCESS); } }

        private static string PENDING { get { return Strings.GetString(Strings.StringIndex.ConnectionStatusType_PENDING); } }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            else
            {
                // Unboxing throws InvalidCastException if the value is not a TimeSpan.
                TimeSpan val = (TimeSpan)value;
                // Days are added to the hours so that spans over a day do not wrap. For example, 1
                // day 2:03:04 gives 26 hours.
                int hours = ((24 * val.Days) + val.Hours);

                int minutes = val.Minutes;
                int seconds = val.Seconds;

                // D2 pads each field to at least two digits. Hours above 99 print in full, for
                // example 100:00:00, and 26:03:04 comes out as shown.
                return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion // IValueConverter Implementation
    }
}
