using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    /// <summary>
    /// Produces a star width from a 0–100 percentage. With parameter "true" it gives the remaining
    /// share. For example, a value of 30 gives 30* normally and 70* for the remaining column.
    /// </summary>
    public class PercentWidthConverter : IValueConverter
    {
        private bool _isRemaining;

        #region IValueConverter Implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int intValue = 0;
            _isRemaining = false;

            // Check if parameter is set to true. If so, this is the "Remaining" column
            if (parameter != null)
            {
                // The flag is stored on the instance and is reset on every call, so a call
                // without a parameter gives the plain percentage.
                bool.TryParse(parameter.ToString(), out _isRemaining);
            }

            if (value == null)
            {
                return GetWidth(intValue);
            }
            else
            {
                // Convert value into string:
                string strValue = value.ToString();

                if (String.IsNullOrEmpty(strValue))
                {
                    return GetWidth(intValue);
                }

                // Parse string into int:
                Int32.TryParse(strValue, out intValue);

                return GetWidth(intValue);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion // IValueConverter Implementation

        #region Private Methods

        private GridLength GetWidth(int width)
        {
            // Values above 100 make the remaining width negative, and GridLength throws on
            // negative values.
            width = _isRemaining ? (100 - width) : width; 
            return new GridLength(width, GridUnitType.Star);
        }

        #endregion // Private Methods
    }
}
