/*
 * Returns the selected or not-selected button style from SelectedOperatingSystemStyles.xaml for a
 * bound boolean. Both styles are loaded once in the constructor.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace DpackCollector.Utility.Converters
{
    public class SelectedOperatingSystemConverter : IValueConverter
    {
        private ResourceDictionary _resDict;
        private Style _notSelected;
        private Style _selected;

        public SelectedOperatingSystemConverter()
        {

            _resDict = new ResourceDictionary();
            _resDict.Source = new Uri("/DpackCollector;component/ResourceDictionaries/SelectedOperatingSystemStyles.xaml", UriKind.RelativeOrAbsolute);
            _notSelected = _resDict["Button_Not_Selected"] as Style;
            _selected = _resDict["Button_Selected"] as Style;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is an unboxing cast, so the bound value must be a boolean. False picks the
            // not-selected style and true the selected one.
            if (!(bool)value)
            {
                return _notSelected;
            }
            return _selected;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
