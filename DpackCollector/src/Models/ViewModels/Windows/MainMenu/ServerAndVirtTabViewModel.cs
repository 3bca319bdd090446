/*
 * Holds texts, a start command and a requested flag for an optical-scan tab; properties are plain
 * settable values without change notification.
 */
namespace DpackCollector.Models.ViewModels.Windows.MainMenu
{
    using System.Windows.Input;

    public class ServerAndVirtTabViewModel
    {
        public string OpticalScanTitle { get; set; }
        public string OpticalScanText { get; set; }
        public string StartText { get; set; }
        public string RequestedText { get; set; }
        public ICommand StartOpticalScan { get; set; }

        public bool IsOpticalPrimeRequested { get; set; }
    }
}
