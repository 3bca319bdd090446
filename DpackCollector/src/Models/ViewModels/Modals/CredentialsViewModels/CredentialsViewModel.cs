/*
 * Two plain data holders for credential prompts, one general and one for Active Directory, with
 * identical members. Each has display texts, a user name field, a password held as a
 * SecureStringField, a cached-password flag, a Cancelled flag, and OK and Cancel command slots.
 * Neither class raises change notifications.
 */
using DpackCollector.Models.Classes;

using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.CredentialsViewModels
{
    public class CredentialsViewModel
    {
        public string Title { get; set; }
        public string Notes { get; set; }
        public StringField UserName { get; set; }
        public SecureStringField Password { get; set; }
        public bool PasswordIsCached {get; set; }
        public bool Cancelled { get; set; }
        public string OkButtonText { get; set; }
        public string CancelButtonText { get; set; }
        public ICommand OK { get; set; }
        public ICommand Cancel { get; set; }
    }

    public class ADCredentialsViewModel
    { 
        public string Title { get; set; }
        public string Notes { get; set; }
        public StringField UserName { get; set; }
        public SecureStringField Password { get; set; }
        public bool PasswordIsCached { get; set; }
        public bool Cancelled { get; set; }
        public string OkButtonText { get; set; }
        public string CancelButtonText { get; set; }
        public ICommand OK { get; set; }
        public ICommand Cancel { get; set; }
    }
}
