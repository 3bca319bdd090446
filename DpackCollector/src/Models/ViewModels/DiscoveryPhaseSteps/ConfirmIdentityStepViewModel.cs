/*
 * Holds what an identity confirmation step shows and runs: a title and instructions, the end
 * user's details, a consultant section with its own text, details and logo image, three button
 * captions, and commands to go back, confirm or refute the identity.
 */
using System.Windows.Input;
using System.Windows.Media;
using DpackCollector.Models.Classes;
using DpackCollector.Models.Entities;

namespace DpackCollector.Models.ViewModels.DiscoveryPhaseSteps
{
    public class ConfirmIdentityStepViewModel 
    {
        public string Title { get; set; }
        public string InstructionsText { get; set; }
        
        public Person EndUser { get; set; }

        public string ConsultantSectionTitle { get; set; }
        public string ConsultantSectionText { get; set; }
        public Person Consultant { get; set; }
        public ImageSource ConsultantLogo { get; set; }


        public string BackButtonText { get; set; }
        public string CancelButtonText { get; set; }
        public string ConfirmButtonText { get; set; }

        public ICommand GoBack { get; set; }
        public ICommand ConfirmIdentity { get; set; }
        public ICommand RefuteIdentity { get; set; }
    }
}
