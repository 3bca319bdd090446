/*
 * Picks a divider style for a scan tab tile from its collection category. The four category styles
 * come from ButtonTabStyles.xaml and are cached by the constructor. Convert parses the text of the
 * bound value through the CollectionCategoryHelper singleton and returns the style for that
 * category.
 */
using DpackCollector.Utility.Enums;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    public class ScanTabTileDividerColorConverter : IValueConverter
    {
        private ResourceDictionary _resDict;
        private Style _serverAndVirtColor;
        private Style _fileColor;
        private Style _storageColor;
        private Style _dataProtectionColor;

        private CollectionCategoryHelper CollectionCategoryInstance
        {
            get
            {
                return CollectionCategoryHelper.Instance;
            }
        }

        public ScanTabTileDividerColorConverter()
        {
            _resDict = new ResourceDictionary();
            _resDict.Source = new Uri("/DpackCollector;component/ResourceDictionaries/Global/ButtonTabStyles.xaml", UriKind.RelativeOrAbsolute);
            _serverAndVirtColor = _resDict["Scan_Tab_Divider_ServerAndVirt"] as Style;
            _fileColor = _resDict["Scan_Tab_Divider_File"] as Style;
            _storageColor = _resDict["Scan_Tab_Divider_Storage"] as Style;
            _dataProtectionColor = _resDict["Scan_Tab_Divider_DataProtection"] as Style;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            CollectionCategory category = CollectionCategory.None;
            // Matching uses the value's string form, so the binding may supply anything whose
            // ToString the helper accepts.
            if (CollectionCategoryInstance.TryParse(value.ToString(), out category))
            {
                switch (category)
                {
                    case CollectionCategory.ServerAndVirt:
                        {
                            return _serverAndVirtColor;
                        }
                    case CollectionCategory.File:
                        {
                            return _fileColor;
                        }
                    case CollectionCategory.Storage:
                        {
                            return _storageColor;
                        }
                    case CollectionCategory.DataProtection:
                        {
                            return _dataProtectionColor;
                        }
                }
            }

            // This fallback covers parse failures and categories without a case, such as None, and
            // returns the server-and-virtualization style. ButtonToScanCategoryTabConverter falls
            // back to data protection instead.
            return _serverAndVirtColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
