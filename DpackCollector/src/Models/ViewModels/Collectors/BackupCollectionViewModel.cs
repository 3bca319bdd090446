using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using DpackCollector.Utility.Enums;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Collectors
{
    /// <summary>
    /// Backs the screen that offers to save the collected data to a backup file or to skip that
    /// step.
    /// </summary>
    public class BackupCollectionViewModel : INotifyPropertyChanged
    {
        private string _filePath;

        public ProgressStatus Status { get; set; }
        public string HeaderText { get; set; }
        public string ParagraphOneText { get; set; }
        public string ParagraphTwoText { get; set; }
        public string ParagraphThreeText { get; set; }
        public string FileSizeText { get; set; }
        public string FileSizeValue { get; set; }
        public string FileNameText { get; set; }
        public string SaveFileText { get; set; }
        public string BrowseButtonText { get; set; }
        public string LabelNoteText { get; set; }
        public string BackButtonText { get; set; }
        public string SkipButtonText { get; set; }
        public string CreateFileButtonText { get; set; }

        public ICommand BrowseButtonAction { get; set; }
        public ICommand BackButtonAction { get; set; }
        public ICommand SkipButtonAction { get; set; }
        public ICommand CreateFileButtonAction { get; set; }
        public CollectorRunOutputOptions RunType { get; set; }
        public ImageSource StatusIcon { get; set; }
        public string FileName { get; set; }

        /// <summary>
        /// Only FilePath notifies, so a browse command can update it while the screen is shown.
        /// FileName, FileSizeValue, Status and StatusIcon are read once at binding.
        /// </summary>
        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                NotifyPropertyChanged("FilePath");
            }
        }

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
