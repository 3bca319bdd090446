/*
 * Chooses a selected or not-selected border Style from a boolean, for two VMAX family choices. The
 * "LEGACY" parameter makes the mapping the reverse of any other parameter, so one flag highlights
 * exactly one of the two borders.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Windows;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    public class VMAXFamilySelectConverter : IValueConverter
    {
        private ResourceDictionary _resDict;
        private Style _selectedFamily;
        private Style _notSelectedFamily;

        #region IValueConverter Implementation

        public VMAXFamilySelectConverter()
        {
            // Initialize the resource dictionary that contains data templates
            _resDict = new ResourceDictionary();
            _resDict.Source = new Uri("/DpackCollector;component/ResourceDictionaries/Global/VMAXFamilySelect.xaml", UriKind.RelativeOrAbsolute);

            // Both styles are looked up once, at construction. A missing key leaves the field
            // null.
            _selectedFamily = _resDict["VMAX_Selected_Border"] as Style;
            _notSelectedFamily = _resDict["VMAX_Not_Selected_Border"] as Style;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The comparison is case-sensitive. A null parameter throws on ToString.
            if (parameter.ToString() == "LEGACY")
            {
                // The value must be a boxed bool, or the cast throws.
                if ((bool)value == false)
                {
                    return _notSelectedFamily;
                }
                else
                {
                    return _selectedFamily;
                }
            }
            else
            {
                // For example, true with "LEGACY" gives the selected border, and true with any
                // other parameter gives the not-selected border.
                if ((bool)value == false)
                {
                    return _selectedFamily;
                }
                else
                {
                    return _notSelectedFamily;
                }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
