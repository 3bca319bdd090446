/*
 * Colors status text for one-way bindings: the exact string "Error" is drawn in red, and anything
 * else, including null or blank text, in black.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace DpackCollector.Utility.Converters
{
    // Converter that changes the text color depending on value
    public class ErrorTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string value makes this cast throw; null passes through and is drawn in black.
            String strValue = (String)value;

            if( String.IsNullOrWhiteSpace( strValue ) )
                return new SolidColorBrush( Colors.Black );

            // The comparison is case-sensitive, so "error" or "ERROR" stays black.
            if( strValue.Equals( "Error" ) )
                return new SolidColorBrush( Colors.Red );

            return new SolidColorBrush( Colors.Black );
        }
      
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back always throws, so the converter works only for one-way bindings.
            throw new NotImplementedException();
        }
    }
}
