/*
 * Base for credential dialogs. It holds the window, its service and whether a password is already
 * cached. Derived classes implement OpenModal(out) to show the dialog and return the entered
 * credentials.
 */
using DpackCollector.Models.DataModels;
using System.Windows;

namespace DpackCollector.Controllers.Modals.Base
{
    public abstract class CredentialsControllerBase<TModal, TService> : ICredentialController
        where TModal : Window, ICredentialModal
        where TService : ICredentialService
    {
        protected TModal _modal;
        protected TService _service;
        /// <summary>
        /// When true, SetCachedPasswordDummy is called on the window before each OpenModal or
        /// ShowDialogModal shows it.
        /// </summary>
        protected bool _isPasswordCached;

        /// <summary>
        /// The window is supplied by the derived constructor through base(...), so it exists before
        /// the derived body creates the service.
        /// </summary>
        public CredentialsControllerBase(TModal modal, bool isPasswordCached)
        {
            _modal = modal;
            _isPasswordCached = isPasswordCached;
        }

        public abstract void OpenModal(out CredentialsResponseModel creds);

        public virtual void OpenModal()
        {
            if (_modal == null)
            {
                return;
            }

            if (_isPasswordCached)
            {
                _modal.SetCachedPasswordDummy();
            }

            AppRunner.AddWindowToStack(_modal);

            _modal.Show();
        }

        public virtual void ShowDialogModal()
        {
            if (_modal == null)
            {
                return;
            }

            if (_isPasswordCached)
            {
                _modal.SetCachedPasswordDummy();
            }

            AppRunner.AddWindowToStack(_modal);

            _modal.ShowDialog();
        }

        /// <summary>
        /// Closing and hiding do the same stack removal; only the show methods consult the
        /// cached-password flag.
        /// </summary>
        public virtual void CloseModal()
        {
            if (_modal == null)
            {
                return;
            }

            AppRunner.RemoveWindowFromStack(_modal);

            _modal.Close();
        }

        public virtual void HideModal()
        {
            if (_modal == null)
            {
                return;
            }

            AppRunner.RemoveWindowFromStack(_modal);

            _modal.Hide();
        }
    }
}
