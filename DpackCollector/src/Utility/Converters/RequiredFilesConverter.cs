/*
 * Colors a required-file entry by whether the file was found. It returns a rose-pink brush from
 * Colors.xaml when the file is missing and a transparent one when it is present.
 */
using System;

using System.Windows;

using System.Windows.Data;
using System.Windows.Media;

namespace DpackCollector.Utility.Converters
{
    public class RequiredFilesConverter : IValueConverter
    {
        private ResourceDictionary _resourceDictionary;
        private SolidColorBrush _missingFileBackground;
        private SolidColorBrush _fileFoundBackground;

        public RequiredFilesConverter()
        {
            _resourceDictionary = new ResourceDictionary();
            _resourceDictionary.Source = new Uri("/DpackCollector;component/ResourceDictionaries/Global/Colors.xaml", UriKind.RelativeOrAbsolute);
            _missingFileBackground = _resourceDictionary["Brush_RosePink"] as SolidColorBrush;
            _fileFoundBackground = _resourceDictionary["Brush_Transparent"] as SolidColorBrush;
        }


        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //value is a boolean; true if found, false if missing.
            bool foundFile = false;
            // The value is parsed from its text, so both a bool and the strings True or False in
            // any letter case work. Text that fails to parse is treated the same as false and gets
            // the missing-file background.
            if (bool.TryParse(value.ToString(), out foundFile))
            {
                if (!foundFile)
                {
                    return _missingFileBackground;
                }
                return _fileFoundBackground;
            }
            return _missingFileBackground;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
