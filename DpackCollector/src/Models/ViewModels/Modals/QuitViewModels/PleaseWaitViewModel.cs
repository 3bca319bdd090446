/*
 * Holds the title and message for the please-wait modal.
 */
namespace DpackCollector.Models.ViewModels.Modals.QuitViewModels
{
    public class PleaseWaitViewModel
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
