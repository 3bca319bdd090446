/*
 * Describes one scan type entry with a name, status text, two flags and a command; none of them
 * notify bindings.
 */
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Entities
{
    public class ScanTypeDisplay
    {
        public string Name { get; set; }
        public string RequestedText { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsRequested { get; set; }
        public ICommand StartScanTypeProcess { get; set; }
    }
}
