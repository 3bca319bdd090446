using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Collectors
{
    /// <summary>
    /// Backs one selected folder row, which carries its own remove command. Nothing notifies, so
    /// set FolderPath before adding the row.
    /// </summary>
    public class FolderAttribs
    {
        public string FolderPath { get; set; }
        public string RemoveButtonText { get; set; }
        public ICommand RemoveButtonAction { get; set; }
    }
}
