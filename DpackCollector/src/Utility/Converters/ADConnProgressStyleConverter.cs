/*
 * Picks a progress bar Style for a connection status, using styles from a XAML resource dictionary
 * that the constructor loads. Convert screens out null and non-status values, then GetStyle maps
 * each status to a style key.
 */
using DpackCollector.Utility.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    public class ADConnProgressStyleConverter : IValueConverter
    {
        /// <summary>
        /// Each converter instance loads and holds its own copy of the dictionary.
        /// </summary>
        private ResourceDictionary _resDict;

        public ADConnProgressStyleConverter()
        {
            // Create a resource dictionary that contains the different style templates:
            _resDict = new ResourceDictionary();
            // The pack URI points into the DpackCollector assembly, so the XAML file must be built
            // into it as a resource.
            _resDict.Source = new Uri("/DpackCollector;component/ResourceDictionaries/SolidColorProgressBars.xaml", UriKind.RelativeOrAbsolute);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || !(value is ConnectionStatusType))
            {
                return null;
            }
            else
            {
                ConnectionStatusType status = (ConnectionStatusType)value;

                return GetStyle(status);
            }
        }

        /// <summary>
        /// Every lookup uses "as Style", so a missing or mistyped key gives null instead of an
        /// exception.
        /// </summary>
        private Style GetStyle(ConnectionStatusType status)
        {
            switch (status)
            {
                // A null style leaves the progress bar with its default look.
                case ConnectionStatusType.PENDING:
                    return null;
                case ConnectionStatusType.IN_PROGRESS:
                    return _resDict["ProgressBar_InProgress"] as Style;
                case ConnectionStatusType.FAILED:
                    return _resDict["ProgressBar_Failed"] as Style;
                // Cancelled shares the skipped style here, while the label converter shows
                // "Failed" for a cancelled connection.
                case ConnectionStatusType.CANCELLED:
                case ConnectionStatusType.SKIPPED:
                    return _resDict["ProgressBar_Skipped"] as Style;
                case ConnectionStatusType.SUCCESS:
                    return _resDict["ProgressBar_Success"] as Style;
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
