using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.DiscoveryPhaseSteps
{
    public class DemoCollectorTermsStepViewModel
    {
        #region Properties

        /// <summary>
        /// View model for a wizard step that supplies the title, notes and button captions to
        /// display, along with the commands for going back, cancelling and continuing. All are
        /// plain settable properties that raise no change notification.
        /// </summary>
        public string
            Title { get; set; }
        public string
            Notes { get; set; }
        public string
            BackButtonText { get; set; }
        public string
            CancelButtonText { get; set; }
        public string
            ContinueButtonText { get; set; }

        public ICommand
            GoBack { get; set; }
        public ICommand
            Cancel { get; set; }
        public ICommand
            Continue { get; set; }

        #endregion
    }
}
