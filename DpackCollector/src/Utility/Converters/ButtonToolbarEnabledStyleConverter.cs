using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    /// <summary>
    /// Class that converts a boolean into enabled/disabled styles for the icon buttons in toolbars
    /// </summary>
    public class ButtonToolbarEnabledStyleConverter : IValueConverter
    {
        private ResourceDictionary _resDict;
        private Style _enabledAddStyle;
        private Style _enabledRemoveStyle;
        private Style _disabledAddStyle;
        private Style _disabledRemoveStyle;

        /// <summary>
        /// Loads the toolbar button styles once. A key that is missing from the dictionary leaves
        /// its style null.
        /// </summary>
        public ButtonToolbarEnabledStyleConverter()
        {
            // Create a resource dictionary that contains the different style templates:
            _resDict = new ResourceDictionary();
            _resDict.Source = new Uri("/DpackCollector;component/ResourceDictionaries/ToolbarButtons.xaml", UriKind.RelativeOrAbsolute);

            // Initialize styles:
            _enabledAddStyle = _resDict["Button_Toolbar_Add"] as Style;
            _enabledRemoveStyle = _resDict["Button_Toolbar_Remove"] as Style;
            _disabledAddStyle = _resDict["Button_Toolbar_Add_Disabled"] as Style;
            _disabledRemoveStyle = _resDict["Button_Toolbar_Remove_Disabled"] as Style;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With no parameter the enabled Add style is always returned, whatever the bool value
            // is.
            if (parameter == null)
            {
                // No key is being passed into the parameter, so use a default style:
                return _enabledAddStyle;
            }
            else
            {
                // A key is being passed in, so determine style based on add/remove
                if (!(value is Boolean) || !((bool)value))
                {
                    return GetDisabledStyle(parameter.ToString());
                }
                else
                {
                    return GetEnabledStyle(parameter.ToString());
                }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private Style GetEnabledStyle(string key)
        {
            // The comparison ignores case. Every key other than "ADD" means Remove.
            if (key.ToUpper() == "ADD")
            {
                return _enabledAddStyle;
            }
            else
            {
                // Any key that isn't ADD just returns the remove key
                return _enabledRemoveStyle;
            }
        }

        private Style GetDisabledStyle(string key)
        {
            if (key.ToUpper() == "ADD")
            {
                return _disabledAddStyle;
            }
            else
            {
                // Any key that isn't ADD just returns the remove key
                return _disabledRemoveStyle;
            }
        }
    }
}
