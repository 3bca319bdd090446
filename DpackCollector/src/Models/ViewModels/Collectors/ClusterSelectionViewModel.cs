using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DpackCollector.Models.Classes;

namespace DpackCollector.Models.ViewModels.Collectors
{
    public class ClusterSelectionViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<KeyValuePair<TimeSpan, string>> _durationOptions;
        private TimeSpan _selectedDuration;
        /// <summary>
        /// Starts with performance collection switched on, so configuration plus performance is the
        /// default until the user picks configuration only.
        /// </summary>
        private bool _withPerformanceCollection = true;
        public string ParagraphOne { get; set; }
        public string ParagraphTwo { get; set; }
        public string ParagraphThree { get; set; }
        public string AddressLabel { get; set; }
        public string UsernameLabel { get; set; }
        public string DurationLabel { get; set; }
        public string ConfigOnlyLabel { get; set; }
        public string ConfigAndPerformanceLabel { get; set; }
        public string NetAppLimitedPreviewMessage { get; set; }
        public string AddressText { get; set; }
        public string UsernameText { get; set; }
        public string CancelButtonText { get; set; }
        public string NextButtonText { get; set; }

        public bool WithPerformanceCollection
        {
            get { return _withPerformanceCollection; }
            set
            {
                _withPerformanceCollection = value;
                NotifyPropertyChanged("WithPerformanceCollection");
            }
        }
        /// <summary>
        /// This is a plain property. Setting it after the view binds does not update the view.
        /// </summary>
        public bool IsPerformanceOptionAvailable { get; set; }
        /// <summary>
        /// Only the password is held as a SecureStringField. The address and username are plain
        /// strings.
        /// </summary>
        public SecureStringField Password { get; set; }

        /// <summary>
        /// Each entry pairs a collection duration with its display text. Replacing the whole
        /// collection notifies, and item changes come from the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<KeyValuePair<TimeSpan, string>> DurationOptions
        {
            get { return _durationOptions; }
            set
            {
                _durationOptions = value;
                NotifyPropertyChanged("DurationOptions");
            }
        }

        /// <summary>
        /// Holds TimeSpan.Zero until set, which may match no key in DurationOptions.
        /// </summary>
        public TimeSpan SelectedDuration
        {
            get { return _selectedDuration; }
            set
            {
                _selectedDuration = value;
                NotifyPropertyChanged("SelectedDuration");
            }
        }

        public System.Windows.Input.ICommand CancelButtonAction { get; set; }
        public System.Windows.Input.ICommand NextButtonAction { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
