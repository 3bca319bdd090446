/*
 * Holds texts, two commands, a password and a cancel flag for a dialog; none of these values
 * notify bindings after they are set.
 */
using System.Security;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.ConnectToArrayViewModels
{
    public class UnityServiceViewModel
    {
        public string CancelButtonText { get; set; }
        public string ContinueButtonText { get; set; }
        public string HeaderText { get; set; }

        public ICommand CancelButtonAction { get; set; }
        public ICommand ContinueButtonAction { get; set; }
        public SecureString Password { get; set; }
        public bool IsCancelled { get; set; }
    }
}
