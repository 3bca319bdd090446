/*
 * Picks a scan-category tab style from two bound values: whether the tab is selected, and a
 * category value. The constructor caches a selected and a not-selected style for each of four
 * categories from ButtonTabStyles.xaml. Convert turns the second value into a CollectionCategory
 * through the shared CollectionCategoryHelper singleton and pairs it with the selection flag. When
 * no category matches, it falls back to the data-protection pair.
 */
using DpackCollector.Utility.Enums;
using System;

using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DpackCollector.Utility.Converters
{
    public class ButtonToScanCategoryTabConverter : IMultiValueConverter
    {
        private ResourceDictionary _resDict;
        private Style _serverAndVirtSelected;
        private Style _serverAndVirtNotSelected;
        private Style _fileSelected;
        private Style _fileNotSelected;
        private Style _storageSelected;
        private Style _storageNotSelected;
        private Style _dataProtectionSelected;
        private Style _dataProtectionNotSelected;
        /// <summary>
        /// Returns the helper's singleton on each access instead of holding its own reference.
        /// </summary>
        private CollectionCategoryHelper CollectionCategoryInstance
        {
            get
            {
                return CollectionCategoryHelper.Instance;
            }
        }

        public ButtonToScanCategoryTabConverter()
        {
            _resDict = new ResourceDictionary();
            _resDict.Source = new Uri("/DpackCollector;component/ResourceDictionaries/Global/ButtonTabStyles.xaml", UriKind.RelativeOrAbsolute);
            _serverAndVirtSelected = _resDict["ServerAndVirt_Selected"] as Style;
            _serverAndVirtNotSelected = _resDict["ServerAndVirt_NotSelected"] as Style;
            _fileSelected = _resDict["File_Selected"] as Style;
            _fileNotSelected = _resDict["File_NotSelected"] as Style;
            _storageSelected = _resDict["Storage_Selected"] as Style;
            _storageNotSelected = _resDict["Storage_NotSelected"] as Style;
            _dataProtectionSelected = _resDict["DataProtection_Selected"] as Style;
            _dataProtectionNotSelected = _resDict["DataProtection_NotSelected"] as Style;
        }

        /// <summary>
        /// The position of the child bindings fixes the meaning of each value. Index 0 is cast to
        /// bool and index 1 is read as the category, so swapping them in XAML breaks the casts.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            bool selected = (bool)value[0];
            object titleStatus = value[1];
            CollectionCategory category = CollectionCategory.None;
            // The category is matched through its string form, so any bound value whose text the
            // helper accepts works here. For example, selected true with a value the helper parses
            // as Storage returns _storageSelected.
            if (CollectionCategoryInstance.TryParse(titleStatus.ToString(), out category))
            {
                switch (category)
                {
                    case CollectionCategory.ServerAndVirt:
                        {
                            if (!selected)
                            {
                                return _serverAndVirtNotSelected;
                            }
                            return _serverAndVirtSelected;
                        }
                    case CollectionCategory.File:
                        {
                            if (!selected)
                            {
                                return _fileNotSelected;
                            }
                            return _fileSelected;
                        }
                    case CollectionCategory.Storage:
                        {
                            if (!selected)
                            {
                                return _storageNotSelected;
                            }

                            return _storageSelected;
                        }
                    case CollectionCategory.DataProtection:
                        {
                            if (!selected)
                            {
                                return _dataProtectionNotSelected;
                            }
                            return _dataProtectionSelected;
                        }
                }
            }

            // This is reached when parsing fails or the parsed category has no case above, such as
            // CollectionCategory.None. The data-protection styles act as the default and still
            // follow the selection flag.
            if (!selected)
            {
                return _dataProtectionNotSelected;
            }
            else
            {
                return _dataProtectionSelected;
            }
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
