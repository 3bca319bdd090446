/*
 * Shows a radio button only when the bound value maps to the VMAX1_2 type, using a shared
 * VMAXFileTypesHelper instance to parse the value and map it.
 */
using DpackCollector.Controls.Windows.Collectors;
using DpackCollector.Utility.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    public class VmaxTypeRadioButtonVisibilityConverter : IValueConverter
    {
        #region Properties

        /// <summary>
        /// The shared instance is fetched on every access, not stored in a field.
        /// </summary>
        private VMAXFileTypesHelper VMAXFileTypesInstance { get { return SingeltonBase<VMAXFileTypesHelper>.Instance; } }

        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The variable starts as None before TryParse is called. A null value throws on
            // ToString.
            VMAXFileTypes parsedValue = VMAXFileTypes.None;
            VMAXFileTypesInstance.TryParse(value.ToString(), out parsedValue);
            VMAXFileTypes vmaxType = VMAXFileTypesInstance.GetVmaxType(parsedValue);
            // Hidden keeps the button's layout space, unlike Collapsed.
            return vmaxType == VMAXFileTypes.VMAX1_2 ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
