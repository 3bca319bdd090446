/*
 * Chooses the selected or not-selected style for a header divider label from the currently
 * selected main-menu tab. Each divider passes its own name as the converter parameter. IsMatch
 * then decides from a fixed table whether that divider goes with the selected tab. Both styles
 * come from ButtonTabStyles.xaml and are cached by the constructor.
 */
using DpackCollector.Utility.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    public class HeaderDividerColorConverter : IValueConverter
    {
        private ResourceDictionary _resDict;
        private Style _notSelected;
        private Style _selected;

        private MainMenuButtonTabHelper MainMenuButtonInstance
        {
            get
            {
                return MainMenuButtonTabHelper.Instance;
            }
        }

        public HeaderDividerColorConverter()
        {
            _resDict = new ResourceDictionary();
            _resDict.Source = new Uri("/DpackCollector;component/ResourceDictionaries/Global/ButtonTabStyles.xaml", UriKind.RelativeOrAbsolute);
            _notSelected = _resDict["Label_Not_Selected_Divider"] as Style;
            _selected = _resDict["Label_Selected_Divider"] as Style;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value is unboxed as a MainMenuButtonTab and the parameter is cast to
            // string, so a non-string parameter makes the cast throw.
            MainMenuButtonTab selectedTab = (MainMenuButtonTab)value;
            string param = (string)parameter;
            // Any of these leaves the divider not selected: a null or empty parameter, a tab the
            // helper rejects, or no match in IsMatch.
            if (!string.IsNullOrEmpty(param))
            {
                if (MainMenuButtonInstance.IsValid(selectedTab))
                {
                    if (IsMatch(param, selectedTab))
                    {
                        return _selected;
                    }
                }
            }

            return _notSelected;
        }



        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The divider name is compared by plain string equality, which is ordinal and
        /// case-sensitive, and unknown names return false. For example, selecting UploadSiokit
        /// lights DividerTwo and DividerThree, Collection lights DividerOne and DividerTwo, and
        /// About lights DividerFour and DividerFive.
        /// </summary>
        private bool IsMatch(string divider, MainMenuButtonTab button)
        {
            if (divider == "DividerOne")
            {
                if (button == MainMenuButtonTab.Collection)
                {
                    return true;
                }
            }
            else if (divider == "DividerTwo")
            {
                if (button == MainMenuButtonTab.Collection 
                    || button == MainMenuButtonTab.UploadSiokit)
                {
                    return true;
                }
            }
            else if (divider == "DividerThree")
            {
                if (button == MainMenuButtonTab.UploadSiokit)
                {
                    return true;
                }
            }
            else if (divider == "DividerFour")
            {
                if (button == MainMenuButtonTab.About)
                {
                    return true;
                }
            }
            else if (divider == "DividerFive")
            {
                if (button == MainMenuButtonTab.About)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
