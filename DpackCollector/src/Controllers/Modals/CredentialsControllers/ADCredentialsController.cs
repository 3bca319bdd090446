/*
 * Collects AD credentials through a modal whose view model starts from the given user name and
 * from whether a password is already cached. OpenModal puts focus in one field, blocks in
 * ShowDialogModal, and then takes the response model from the service.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.CredentialsModals;
using DpackCollector.Services.Modals.CredentailsServices;
using DpackCollector.Models.DataModels;
using DpackCollector.Utility;

namespace DpackCollector.Controllers.Modals.CredentialsControllers
{
    public class ADCredentialsController : CredentialsControllerBase<ADCredentialsModal, ADCredentialsService>
    {
        public ADCredentialsController(string userName, bool passwordIsCached) : 
            base(new ADCredentialsModal(), passwordIsCached)
        {
            _service = new ADCredentialsService(this);
            _modal.DataContext = _service.GetViewModel(userName, passwordIsCached);
        }

        public override void OpenModal(out CredentialsResponseModel model)
        {
            if (_modal == null)
            {
                // Callers get null when there is no modal, so they must handle a missing response.
                model = null;
                return;
            }

            // With a cached password, focus goes to the password box, otherwise to the user name
            // box. Selecting everything means typing replaces the current content, such as a
            // cached-password placeholder.
            if (_isPasswordCached)
            {
                _modal.pwdBoxPassword.FocusAndSelectAll();
            }
            else
            {
                _modal.txtUsername.FocusAndSelectAll();
            }

            ShowDialogModal();
            // This is read only after the blocking dialog has closed, so it reflects what the user
            // left in the view model.
            model = _service.GetCredentialsResponseModel();
        }
    }
}
