/*
 * Carries the text, flags and commands for a step that offers two options, using the web service
 * or uploading, each with a label and notes, plus captions for the back, cancel and next buttons
 * and the commands the creator assigns to them.
 */
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Collectors.Shared
{
    public class LivestreamOptionStepViewModel
    {
        public string HeaderText { get; set; }
        public string UseWebServiceLabel { get; set; }
        public string UseWebServiceNotes { get; set; }
        public string UploadLabel { get; set; }
        public string UploadNotes { get; set; }

        //buttons
        public string BackButtonText { get; set; }
        public string CancelButtonText { get; set; }
        public string NextButtonText { get; set; }

        public bool CanGoBack { get; set; }
        public bool RunNow { get; set; }

        public ICommand BackButtonAction { get; set; }
        public ICommand CancelButtonAction { get; set; }
        public ICommand NextButtonAction { get; set; }

    }
}
