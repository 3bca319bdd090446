/*
 * Prompts for a sudo password on the target with the given display name. The view model records
 * whether a password is already cached. OpenModal selects the password box only in that case,
 * blocks in ShowDialogModal, and then returns the service's response model.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.CredentialsModals;
using DpackCollector.Services.Modals.CredentialsServices;
using DpackCollector.Models.DataModels;
using DpackCollector.Utility;

namespace DpackCollector.Controllers.Modals.CredentialsControllers
{
    public class SudoPasswordController : CredentialsControllerBase<SudoPasswordModal, SudoPasswordService>
    {
        public SudoPasswordController(bool isSudoPasswordCached, string targetDisplayName) : 
            base(new SudoPasswordModal(), isSudoPasswordCached)
        {
            _service = new SudoPasswordService(this);
            _modal.DataContext = _service.GetViewModel(targetDisplayName, isSudoPasswordCached);
        }

        public override void OpenModal(out CredentialsResponseModel creds)
        {
            if (_modal == null) 
            {
                // Without a modal, creds is null, so callers must check it.
                creds = null;
                return;
            }

            // Unlike the other credential prompts, there is no user name field here. When no
            // password is cached, focus is left wherever the modal puts it.
            if (_isPasswordCached) 
            {
                _modal.pwdBoxPassword.FocusAndSelectAll();
            }

            ShowDialogModal();
            creds = _service.GetCredentialsResponseModel();
        }
    }
}
