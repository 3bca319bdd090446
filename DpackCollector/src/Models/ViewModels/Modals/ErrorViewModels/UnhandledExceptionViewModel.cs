/*
 * Two plain data holders for error dialogs. One offers Retry or Cancel after a communication error
 * during discovery. The other shows an unhandled exception with an OK command, a PromptStopErrors
 * flag and an IgnoreErrors field held as a Field<bool>.
 */
using DpackCollector.Models.Classes;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.ErrorViewModels
{
    public class CommunicationErrorDuringDiscoveryViewModel
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public string Instructions { get; set; }

        public string RetryButtonText { get; set; }
        public string CancelButtonText { get; set; }
        public ICommand Retry { get; set; }
        public ICommand Cancel { get; set; }

    }


    public class UnhandledExceptionViewModel
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public string OkButtonText { get; set; }
        public bool PromptStopErrors { get; set; }
        public Field<bool> IgnoreErrors { get; set; }

        public ICommand OK { get; set; }
        
    }
}
