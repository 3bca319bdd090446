/*
 * Data for the storage scan tab: the requested-scan text and the scan types listed for display.
 */
using DpackCollector.Models.ViewModels.Entities;
using System.Collections.ObjectModel;

namespace DpackCollector.Models.ViewModels.Windows.MainMenu
{
    public class StorageTabViewModel
    {
        public string RequestedText { get; set; }

        public ObservableCollection<ScanTypeDisplay> ScanTypes { get; set; }
    }
}
