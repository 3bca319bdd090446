using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DpackCollector.Models.ViewModels.Collectors
{
    /// <summary>
    /// Backs the screen that shows how many files are valid and lists the invalid ones.
    /// </summary>
    public class FileListValidationViewModel : INotifyPropertyChanged
    {
        private string _validFilecountFormatted { get; set; }

        /// <summary>
        /// The count arrives already formatted as text. This is the only notifying property, so it
        /// can change after the screen is shown.
        /// </summary>
        public string ValidFileCountFormatted
        {
            get { return _validFilecountFormatted; }
            set
            {
                _validFilecountFormatted = value;
                NotifyPropertyChanged("ValidFileCountFormatted");
            }
        }
        public string ParagraphOne { get; set; }
        public string InvalidFilesLabel { get; set; }
        public string BackButtonText { get; set; }
        public string CancelButtonText { get; set; }
        public string NextButtonText { get; set; }
        
        /// <summary>
        /// Item adds and removals show in the view, but replacing the collection instance does not.
        /// </summary>
        public ObservableCollection<string> InvalidFileList { get; set; }

        public System.Windows.Input.ICommand BackButtonAction { get; set; }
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
