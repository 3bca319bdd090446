/*
 * Holds the title, message, and continue and close buttons for the imminent expiration modal. None
 * of the properties raise change notifications.
 */
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.QuitViewModels
{
    public class ImminentCollectorExpirationViewModel
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string ContinueButtonText { get; set; }
        public ICommand Continue { get; set; }
        public string CloseButtonText { get; set; }
        public ICommand Close { get; set; }
    }
}
