/*
 * Collects a user name and password for a target, named by its display name in the view model.
 * OpenModal focuses the password box when a password is cached and the user name box otherwise. It
 * blocks in ShowDialogModal and then returns the service's response model.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.CredentialsModals;
using DpackCollector.Models.DataModels;
using DpackCollector.Services.Modals.CredentialsServices;
using DpackCollector.Utility;

namespace DpackCollector.Controllers.Modals.CredentialsControllers
{
    public class CredentialsController : CredentialsControllerBase<CredentialsModal, CredentialsService>
    {
        public CredentialsController(string userName, bool passwordIsCached, string targetDisplayName) : 
            base(new CredentialsModal(), passwordIsCached)
        {
            _service = new CredentialsService(this);
            _modal.DataContext = _service.GetViewModel(userName, passwordIsCached, targetDisplayName);
        }

        public override void OpenModal(out CredentialsResponseModel model)
        {
            if (_modal == null)
            {
                // No modal means no answer, and the caller receives null instead of a response
                // model.
                model = null;
                return;
            }

            if (_isPasswordCached)
            {
                // A cached password already fills the box, so its text is selected so the user can
                // overwrite it in one go.
                _modal.pwdBoxPassword.FocusAndSelectAll();
            }
            else
            {
                _modal.txtUsername.FocusAndSelectAll();
            }

            ShowDialogModal();
            // The response is built after ShowDialogModal returns, so it captures the field values
            // as they were when the dialog closed.
            model = _service.GetCredentialsResponseModel();
        }
    }
}
