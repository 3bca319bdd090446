/*
 * Maps a ButtonTabStatus value to one of three main-menu tab button styles. The constructor loads
 * ButtonTabStyles.xaml once through a pack URI and caches the three styles. Each Convert call only
 * picks among the cached references, so every button bound through one converter instance shares
 * the same Style objects.
 */
using DpackCollector.Utility.Enums;
using System;

using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    public class ButtonToHeaderTabConverter : IValueConverter
    {
        private ResourceDictionary _resDict;
        private Style _mainMenuNotSelectedTabStyle;
        private Style _mainMenuSelectedTabStyle;
        private Style _mainMenuDisabledTabStyle;

        public ButtonToHeaderTabConverter()
        {
            _resDict = new ResourceDictionary();
            _resDict.Source = new Uri("/DpackCollector;component/ResourceDictionaries/Global/ButtonTabStyles.xaml", UriKind.RelativeOrAbsolute);
            // The `as Style` casts leave a field null when its entry is not a Style, and Convert
            // would then return null for that status.
            _mainMenuNotSelectedTabStyle = _resDict["Main_Menu_Not_Selected_Tab_Button"] as Style;
            _mainMenuSelectedTabStyle = _resDict["Main_Menu_Selected_Tab_Button"] as Style;
            _mainMenuDisabledTabStyle = _resDict["Main_Menu_Disabled_Tab_Button"] as Style;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is an unboxing cast, so the bound value must be a ButtonTabStatus. A null or
            // any other type throws.
            var buttonTabStatus = (ButtonTabStatus)value;
            switch (buttonTabStatus)
            {
                case ButtonTabStatus.NotSelected:
                    {
                        return _mainMenuNotSelectedTabStyle;
                    }
                case ButtonTabStatus.Selected:
                    {
                        return _mainMenuSelectedTabStyle;
                    }
                case ButtonTabStatus.Disabled:
                    {
                        return _mainMenuDisabledTabStyle;
                    }
                // Values outside the three named members fall back to the not-selected look.
                default:
                    {
                        return _mainMenuNotSelectedTabStyle;
                    }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
