/*
 * Holds the title, message and close button for the expired or obsolete collector modal, with no
 * change notification.
 */
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.QuitViewModels
{
    public class ExpiredOrObsoleteCollectorViewModel
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string CloseButtonText { get; set; }
        public ICommand Close { get; set; }
    }
}
