/*
 * Holds a terms step's title and terms text, the cancel and confirm captions, and the commands run
 * when the user agrees or disagrees.
 */
using System.Windows.Input;
using DpackCollector.Models.Classes;
using DpackCollector.Models.Entities;

namespace DpackCollector.Models.ViewModels.DiscoveryPhaseSteps
{
    public class EulaStepViewModel
    {
        public string Title { get; set; }
        public string Terms { get; set; }


        public string CancelButtonText { get; set; }
        public string ConfirmButtonText { get; set; }

        public ICommand AgreeWithTerms { get; set; }
        public ICommand DisagreeWithTerms { get; set; }
    }
}
