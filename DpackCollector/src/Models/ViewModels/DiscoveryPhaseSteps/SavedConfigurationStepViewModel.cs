/*
 * Holds a saved-configuration prompt: title, instructions, captions for the cancel, no and confirm
 * buttons and a don't-show-again checkbox, plus commands to cancel, use the saved configuration or
 * not use it.
 */
using System.Windows.Input;
using DpackCollector.Models.Classes;
using DpackCollector.Models.Entities;

namespace DpackCollector.Models.ViewModels.DiscoveryPhaseSteps
{
    public class SavedConfigurationStepViewModel
    {
        public string Title { get; set; }
        public string Instructions { get; set; }


        public string CancelButtonText { get; set; }
        public string NoButtonText { get; set; }
        public string ConfirmButtonText { get; set; }

        public string DontShowAgainCheckboxText { get; set; }

        public ICommand Cancel { get; set; }
        public ICommand UseSavedConfig { get; set; }
        public ICommand DoNotUseSavedConfig { get; set; }
    }
}
