using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Collectors
{
    /// <summary>
    /// Backs the screen that lists the chosen files. Adds and removals in FileAttribs show in the
    /// view, while the other properties are read at binding.
    /// </summary>
    public class FileSelectionViewModel
    {
        public string HeaderText { get; set; }
        public string ParagraphOneText { get; set; }
        public string ParagraphTwoText { get; set; }
        public string BrowseForFileButtonText { get; set; }

        public string BackButtonText { get; set; }
        public string CancelButtonText { get; set; }
        public string NextButtonText { get; set; }

        public ICommand BrowseForFileButtonAction { get; set; }
        public ICommand BackButtonAction { get; set; }
        public ICommand CancelButtonAction { get; set; }
        public ICommand NextButtonAction { get; set; }

        public ObservableCollection<FileAttribs> FileAttribs { get; set; }
    }
}
