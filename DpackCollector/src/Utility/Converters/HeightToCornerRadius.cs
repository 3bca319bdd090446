/*
 * Picks the small or big corner radius from AnimatedProgressBar.xaml for a bound height value,
 * with 27 as the cutoff.
 */
using System;

using System.Windows;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    public class HeightToCornerRadius : IValueConverter
    {
        private ResourceDictionary _resourceDictionary;
        private CornerRadius _cornerRadiusBig;
        private CornerRadius _cornerRadiusSmall;

        public HeightToCornerRadius()
        {
            _resourceDictionary = new ResourceDictionary();
            _resourceDictionary.Source = new Uri("/DpackCollector;component/ResourceDictionaries/AnimatedProgressBar.xaml", UriKind.RelativeOrAbsolute);
            // CornerRadius is a struct, so these are direct unboxing casts. A missing or
            // differently typed entry makes the constructor throw.
            _cornerRadiusBig = (CornerRadius)_resourceDictionary["CornerRadius_Big"];
            _cornerRadiusSmall = (CornerRadius)_resourceDictionary["CornerRadius_Small"];
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int intVal = 0;
            // Only whole-number text parses. For example, 26 gives the small radius and 27 gives
            // the big one, while text such as 26.5 fails int.TryParse and also gets the big
            // radius.
            if(int.TryParse(value.ToString(), out intVal))
            {
                if(intVal < 27)
                {
                    return _cornerRadiusSmall;
                }
            }

            return _cornerRadiusBig;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
