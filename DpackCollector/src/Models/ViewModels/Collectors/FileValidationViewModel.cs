using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DpackCollector.Models.ViewModels.Collectors
{
    /// <summary>
    /// Backs the screen that lists required and optional files and shows whether each was found.
    /// </summary>
    public class FileValidationViewModel : INotifyPropertyChanged
    {
        private bool _isErrored;
        private string _paragraphOne;

        private ObservableCollection<FileValidationListViewModel> _optionalFilesList { get; set; }
        public string RequiredFilesTitle { get; set; }
        public string OptionalFilesTitle { get; set; }
        public string BrowseFilesButtonText { get; set; }
        public string NextButtonText { get; set; }
        public string BackButtonText { get; set; }
        public string CancelButtonText { get; set; }

        public System.Windows.Input.ICommand BrowseFilesButtonAction { get; set; }
        public System.Windows.Input.ICommand BackButtonAction { get; set; }
        public System.Windows.Input.ICommand CancelButtonAction { get; set; }
        public System.Windows.Input.ICommand NextButtonAction { get; set; }

        public string ParagraphOne
        {
            get { return _paragraphOne; }
            set
            {
                _paragraphOne = value;
                NotifyPropertyChanged("ParagraphOne");
            }
        }

        /// <summary>
        /// Only IsErrored and ParagraphOne notify. Changes to the titles, button texts or commands
        /// after binding are not shown.
        /// </summary>
        public bool IsErrored
        {
            get { return _isErrored; }
            set
            {
                _isErrored = value;
                NotifyPropertyChanged("IsErrored");
            }
        }

        /// <summary>
        /// Adding or removing items shows in the view through the collection's own events.
        /// Assigning a new collection raises nothing, so fill the existing instance once it is
        /// bound.
        /// </summary>
        public ObservableCollection<FileValidationListViewModel> RequiredFilesList { get; set; }
        public ObservableCollection<FileValidationListViewModel> OptionalFilesList { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
