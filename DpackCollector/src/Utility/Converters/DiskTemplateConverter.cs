/*
 * Picks a WPF DataTemplate for a disk item in a binding. It returns the selected-disk template
 * when the bound Disk[] contains the Disk passed as the converter parameter, and the default disk
 * template otherwise. Both templates are read once from SelectServerStep_Resources.xaml in the
 * constructor and reused for every conversion.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DotNetPLog;

namespace DpackCollector.Utility.Converters
{
    public class DiskTemplateConverter : IValueConverter
    {
        private DataTemplate _defaultTemplate;
        private DataTemplate _selectedTemplate;

        public DiskTemplateConverter()
        {
            var resourceDictionary = new ResourceDictionary();
            // Pack URI into this assembly's resources. A missing key leaves the matching template
            // null because of the as casts.
            resourceDictionary.Source = new Uri("/DpackCollector;component/ResourceDictionaries/SelectServerStep_Resources.xaml",
                UriKind.RelativeOrAbsolute);
            _defaultTemplate = resourceDictionary["LocalDisk_Style"] as DataTemplate;
            _selectedTemplate = resourceDictionary["Selected_LocalDisk_Style"] as DataTemplate;
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values or parameters of the wrong type, or null, fall back to the default template
            // rather than throwing.
            if (value == null || !(value is Disk[]) ||
                                    parameter == null || !(parameter is Disk))
            {
                return _defaultTemplate;
            }
            Disk[] array = (Disk[])value;

            var target = (Disk)parameter;

            
            if (target == null) return null;
            // Membership uses Contains, so Disk's equality decides the result. For example, an
            // empty array, or a disk not in the array, gets the default template.
            if (array == null || array.Length < 1 || !array.Contains(target))
            {
                return _defaultTemplate;
            }
            return _selectedTemplate;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: any binding that tries to write back fails.
            throw new NotSupportedException();
        }

        #endregion IValueConverter Members
    }
}
