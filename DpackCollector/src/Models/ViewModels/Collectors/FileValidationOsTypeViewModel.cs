using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DpackCollector.Models.ViewModels.Collectors
{
    /// <summary>
    /// Backs the operating system choice screen. The two flags are independent, and nothing here
    /// clears one when the other is set.
    /// </summary>
    public class FileValidationOsTypeViewModel : INotifyPropertyChanged
    {
        private bool _isWindowsSelected;
        private bool _isUnixSelected;

        public string ParagraphOne { get; set; }
        public string WindowsText { get; set; }
        public string UnixText { get; set; }
        public string NextButtonText { get; set; }
        public string BackButtonText { get; set; }
        public string CancelButtonText { get; set; }

        /// <summary>
        /// This setter and the one below always notify, even when the value does not change.
        /// </summary>
        public bool IsWindowsSelected
        {
            get { return _isWindowsSelected; }
            set
            {
                _isWindowsSelected = value;
                NotifyPropertyChanged("IsWindowsSelected");
            }
        }

        public bool IsUnixSelected
        {
            get { return _isUnixSelected; }
            set
            {
                _isUnixSelected = value;
                NotifyPropertyChanged("IsUnixSelected");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. With no subscribers the call
        /// does nothing, so it is harmless to invoke before the view binds.
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public System.Windows.Input.ICommand WindowsButtonAction { get; set; }
        public System.Windows.Input.ICommand UnixButtonAction { get; set; }
        public System.Windows.Input.ICommand BackButtonAction { get; set; }
        public System.Windows.Input.ICommand CancelButtonAction { get; set; }
        public System.Windows.Input.ICommand NextButtonAction { get; set; }
    }
}
