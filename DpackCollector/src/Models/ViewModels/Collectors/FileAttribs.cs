using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Collectors
{
    /// <summary>
    /// Backs one selected file row, which carries its own remove command. Nothing notifies, so fill
    /// it before adding it.
    /// </summary>
    public class FileAttribs
    {
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public string RemoveButtonText { get; set; }
        public ICommand RemoveButtonAction { get; set; }
    }
}
