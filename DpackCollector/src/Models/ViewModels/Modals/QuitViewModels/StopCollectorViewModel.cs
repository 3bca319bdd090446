/*
 * Holds the title, body, yes and no button texts and their commands for the stop-collector prompt,
 * without change notification.
 */
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.QuitViewModels
{
    public class StopCollectorViewModel
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public string NoButtonText { get; set; }
        public string YesButtonText { get; set; }
        public ICommand NoButtonAction { get; set; }
        public ICommand YesButtonAction { get; set; }
    }
}
