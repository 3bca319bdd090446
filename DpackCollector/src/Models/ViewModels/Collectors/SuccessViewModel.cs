using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Models.ViewModels.Collectors
{
    /// <summary>
    /// Backs the final success screen. The output file link is shown only when a path exists.
    /// </summary>
    public class SuccessViewModel : INotifyPropertyChanged
    {

        private string _filePath;
        public string HeaderText { get; set; }
        public string ParagraphOneText { get; set; }
        public string GoToWebPortalButtonText { get; set; }
        public string GoToMainMenuButtonText { get; set; }
        public string QuitButtonText { get; set; }
        public string FilePathText { get; set; }
        
        public ICommand GoToWebPortalButtonAction { get; set; }
        public ICommand GoToMainMenuButtonAction { get; set; }
        public ICommand QuitButtonAction { get; set; }
        public ICommand FilePathAction { get; set; }

        public string FilePath
        {
            get { return _filePath; }
            set
            {
                _filePath = value;
                // A null or empty path both count as having no file. Only ContainFilePath is
                // announced, and FilePath itself raises no notification.
                ContainFilePath = string.IsNullOrEmpty(_filePath) ? false : true;
                NotifyPropertyChanged("ContainFilePath");
            }
        }

        /// <summary>
        /// This value is derived from FilePath. Setting it directly breaks that link and notifies
        /// nothing.
        /// </summary>
        public bool ContainFilePath { get; set; }

        public CollectorRunOutputOptions RunType { get; set; }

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
