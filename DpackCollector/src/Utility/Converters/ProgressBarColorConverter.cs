/*
 * Maps a progress status to a brush from AnimatedProgressBar.xaml, choosing between an
 * animated-bar color set and a background color set. The converter parameter selects the set, and
 * the bound value is turned into a ProgressStatus through the ProgressStatusHelper singleton. Both
 * sets group statuses the same way: running and preparing-upload share a color, paused and
 * reconnecting each get their own, and every other status gets the error color. All eight brushes
 * are loaded once in the constructor.
 */
using DpackCollector.Utility.Enums;
using System;

using System.Windows;

using System.Windows.Data;
using System.Windows.Media;

namespace DpackCollector.Utility.Converters
{
    public class ProgressBarColorConverter : IValueConverter
    {
        private ResourceDictionary _resourceDictionary;
        private SolidColorBrush _runningAnimated;
        private SolidColorBrush _pausedAnimated;
        private SolidColorBrush _reconnectingAnimated;
        private SolidColorBrush _errorAnimated;

        private SolidColorBrush _runningBackground;
        private SolidColorBrush _pausedBackground;
        private SolidColorBrush _reconnectingBackground;
        private SolidColorBrush _errorBackground;

        private ProgressStatusHelper ProgressStatusInstance
        {
            get
            {
                return ProgressStatusHelper.Instance;
            }
        }

        public ProgressBarColorConverter()
        {
            _resourceDictionary = new ResourceDictionary();
            _resourceDictionary.Source = new Uri("/DpackCollector;component/ResourceDictionaries/AnimatedProgressBar.xaml", UriKind.RelativeOrAbsolute);
            _runningAnimated = _resourceDictionary["Running_ProgressBar_Animated_Color"] as SolidColorBrush;
            _pausedAnimated = _resourceDictionary["Pause_ProgressBar_Animated_Color"] as SolidColorBrush;
            _reconnectingAnimated = _resourceDictionary["Reconnecting_ProgressBar_Animated_Color"] as SolidColorBrush;
            _errorAnimated = _resourceDictionary["Error_ProgressBar_Animated_Color"] as SolidColorBrush;

            _runningBackground = _resourceDictionary["Running_ProgressBar_Background_Color"] as SolidColorBrush;
            _pausedBackground = _resourceDictionary["Pause_ProgressBar_Background_Color"] as SolidColorBrush;
            _reconnectingBackground = _resourceDictionary["Reconnecting_ProgressBar_Background_Color"] as SolidColorBrush;
            _errorBackground = _resourceDictionary["Error_ProgressBar_Background_Color"] as SolidColorBrush;

        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Animated defaults to false. A null parameter, or one whose text is not true or false
            // in any letter case, picks the background set. For example, ConverterParameter=True
            // returns the animated brush.
            bool animated = false;
            if(parameter != null)
            {
                bool.TryParse(parameter.ToString(), out animated);
            }
            // Parse returns the status directly, with no success flag. Any status other than the
            // four named ones ends in the error brush of the chosen set.
            ProgressStatus status = ProgressStatusInstance.Parse(value.ToString());
            // The two switches repeat the same grouping. A status added to only one of them would
            // be colored differently in the two sets.
            if (animated)
            {
                switch (status)
                {
                    case ProgressStatus.Running:
                    case ProgressStatus.PreparingUpload:
                        {
                            return _runningAnimated;
                        }
                    case ProgressStatus.Pause:
                        {
                            return _pausedAnimated;
                        }
                    case ProgressStatus.Reconnecting:
                        {
                            return _reconnectingAnimated;
                        }
                    default:
                        {
                            return _errorAnimated;
                        }
                }
            }

            switch (status)
            {
                case ProgressStatus.Running:
                case ProgressStatus.PreparingUpload:
                    {
                        return _runningBackground;
                    }
                case ProgressStatus.Pause:
                    {
                        return _pausedBackground;
                    }
                case ProgressStatus.Reconnecting:
                    {
                        return _reconnectingBackground;
                    }
                default:
                    {
                        return _errorBackground;
                    }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
