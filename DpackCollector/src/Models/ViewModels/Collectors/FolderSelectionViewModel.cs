using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Models.ViewModels.Collectors
{
    /// <summary>
    /// Backs the folder selection screen, which has one or two file types and a list of applied
    /// folders.
    /// </summary>
    public class FolderSelectionViewModel : INotifyPropertyChanged
    {
        private string _currentFolderPath;

        public string HeaderText { get; set; }
        public string ParagraphOneText { get; set; }
        public string ParagraphTwoAText { get; set; }
        public string ParagraphTwoBText { get; set; }
        public string ParagraphThreeText { get; set; }
        public string SelectFolderButtonText { get; set; }
        public string ApplyFolderButtonText { get; set; }
        public string BackButtonText { get; set; }
        public string CancelButtonText { get; set; }
        public string NextButtonText { get; set; }
        public string FileTypeOne { get; set; }
        public string FileTypeTwo { get; set; }
        public bool MultiFileTypes { get; set; }

        public ICommand SelectFolderButtonAction { get; set; }
        public ICommand ApplyFolderButtonAction { get; set; }
        public ICommand BackButtonAction { get; set; }
        public ICommand CancelButtonAction { get; set; }
        public ICommand NextButtonAction { get; set; }
        public ICommand ToggleSelectedFileType { get; set; }
        public CollectionType CurrentType { get; set; }
        public bool IsLegacy { get; set; }

        /// <summary>
        /// Item adds and removals show in the view, but replacing the collection instance does not.
        /// </summary>
        public ObservableCollection<FolderAttribs> FolderAttribs { get; set; }

        /// <summary>
        /// Only this notifies, so a select command can change it after display. CurrentType,
        /// IsLegacy, MultiFileTypes and the texts are read once at binding.
        /// </summary>
        public string CurrentFolderPath
        {
            get { return _currentFolderPath; }
            set
            {
                _currentFolderPath = value;
                NotifyPropertyChanged("CurrentFolderPath");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
