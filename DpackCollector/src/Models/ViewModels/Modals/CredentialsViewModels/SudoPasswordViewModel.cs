/*
 * Plain data holder for a sudo password prompt: display texts, a SecureStringField password, flags
 * for a cached password and for cancellation, and OK and Cancel commands. It raises no change
 * notifications.
 */
using DpackCollector.Models.Classes;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.CredentialsViewModels
{
    public class SudoPasswordViewModel
    {
        public string Title { get; set; }
        public string Notes { get; set; }
        public SecureStringField Password { get; set; }
        public bool PasswordIsCached { get; set; }
        public bool Cancelled { get; set; }
        public string OkButtonText { get; set; }
        public string CancelButtonText { get; set; }
        public ICommand OK { get; set; }
        public ICommand Cancel { get; set; }
    }
}
