/*
 * Maps a day status to one of three styles from DayStatusStyles.xaml: grayed out, selected or
 * selectable. The constructor caches the styles once. Convert parses the text of the bound value
 * through the DayStatusHelper singleton, and anything it cannot parse or place is shown grayed
 * out.
 */
using DpackCollector.Controls.CustomControls;
using DpackCollector.Utility.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    public class DayStatusConverter : IValueConverter
    {
        private ResourceDictionary _resourceDictionary;
        private Style _grayOut;
        private Style _selected;
        private Style _selectable;

        private DayStatusHelper DayStatusInstance
        {
            get
            {
                return DayStatusHelper.Instance;
            }
        }

        public DayStatusConverter()
        {
            _resourceDictionary = new ResourceDictionary();
            _resourceDictionary.Source = new Uri("/DpackCollector;component/ResourceDictionaries/Global/DayStatusStyles.xaml", UriKind.RelativeOrAbsolute);
            _grayOut = _resourceDictionary["DayStatus_GrayOut"] as Style;
            _selected = _resourceDictionary["DayStatus_Selected"] as Style;
            _selectable = _resourceDictionary["DayStatus_Selectable"] as Style;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is matched by its text, so the binding may supply anything whose ToString
            // the helper's TryParse accepts.
            string dayStatus = value.ToString();
            DayStatus status = DayStatus.None;
            if(DayStatusInstance.TryParse(dayStatus, out status))
            {
                switch(status)
                {
                    case DayStatus.GrayOut:
                        {
                            return _grayOut;
                        }
                    case DayStatus.Selected:
                        {
                            return _selected;
                        }
                    case DayStatus.Selectable:
                        {
                            return _selectable;
                        }
                }
            }


            // This fallback covers failed parses and statuses with no case, such as
            // DayStatus.None, so an unrecognised day is never shown as selectable.
            return _grayOut;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
