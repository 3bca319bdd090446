/*
 * Picks the Style for one scan category divider label from the current collection category and the
 * divider name passed as ConverterParameter. The constructor loads all five styles once from the
 * ButtonTabStyles dictionary, and Convert returns one of them. Convert first checks the parameter,
 * then asks the shared CollectionCategoryHelper whether the category is valid, and only then hands
 * both to GetStyle. Any case outside the divider mapping returns the not-selected style.
 */
using DpackCollector.Utility.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    /// <summary>
    /// Colours the dividers between scan category tabs, using that category's colour next to the
    /// selected one.
    /// </summary>
    public class ScanTabCategoryDividerColorConverter : IValueConverter
    {
        private ResourceDictionary _resDict;
        private Style _notSelected;
        private Style _serverAndVirtSelected;
        private Style _fileSelected;
        private Style _storageSelected;
        private Style _dataProtectionSelected;

        private CollectionCategoryHelper CollectionCategoryInstance
        {
            get
            {
                return CollectionCategoryHelper.Instance;
            }
        }

        public ScanTabCategoryDividerColorConverter()
        {
            _resDict = new ResourceDictionary();
            _resDict.Source = new Uri("/DpackCollector;component/ResourceDictionaries/Global/ButtonTabStyles.xaml", UriKind.RelativeOrAbsolute);
            // The as casts give null instead of throwing when a key is missing or holds something
            // other than a Style, so a label would then get no style at all.
            _notSelected = _resDict["Label_Scan_Tab_Category_Divider_Not_Selected"] as Style;
            _serverAndVirtSelected = _resDict["Label_Scan_Tab_Category_Divider_ServerAndVirt_Selected"] as Style;
            _fileSelected = _resDict["Label_Scan_Tab_Category_Divider_File_Selected"] as Style;
            _storageSelected = _resDict["Label_Scan_Tab_Category_Divider_Storage_Selected"] as Style;
            _dataProtectionSelected = _resDict["Label_Scan_Tab_Category_Divider_DataProtection_Selected"] as Style;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be a CollectionCategory; the parameter names the divider.
            CollectionCategory selectedCategory = (CollectionCategory)value;
            // A parameter that is not a string throws on this cast; a null parameter stays null
            // and is handled by the check below.
            string param = (string)parameter;
            // With no divider name there is nothing to match, so the unselected style is returned
            // without looking at the category.
            if (!string.IsNullOrEmpty(param))
            {
                // A category the helper rejects falls through to the unselected style instead of
                // reaching GetStyle.
                if (CollectionCategoryInstance.IsValid(selectedCategory))
                {
                    return GetStyle(param, selectedCategory);
                }
            }
            return _notSelected;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Category N highlights the dividers on either side of it: ServerAndVirt uses One and Two,
        /// File Two and Three, Storage Three and Four, DataProtection Four and Five. Shared
        /// dividers take the colour of whichever category is current.
        /// </summary>
        private Style GetStyle(string divider, CollectionCategory button)
        {
            if (button == CollectionCategory.ServerAndVirt)
            {
                if (divider == "DividerOne" 
                    || divider == "DividerTwo")
                {
                    return _serverAndVirtSelected;
                }
            }
            else if(button == CollectionCategory.File)
            {
                if(divider == "DividerTwo"
                    || divider == "DividerThree")
                {
                    return _fileSelected;
                }
            }
            else if(button == CollectionCategory.Storage)
            {
                if(divider == "DividerThree"
                    || divider == "DividerFour")
                {
                    return _storageSelected;
                }
            }
            else if(button == CollectionCategory.DataProtection)
            {
                if(divider == "DividerFour"
                    || divider == "DividerFive")
                {
                    return _dataProtectionSelected;
                }
            }

            // Reached when the category has no branch above or the divider is not beside it. For
            // example, Storage with DividerOne skips the Storage match and returns the unselected
            // style.
            return _notSelected;
        }
    }
}
