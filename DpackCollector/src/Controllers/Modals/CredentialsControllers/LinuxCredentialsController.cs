/*
 * Credential dialog whose view model is seeded from the user name, the cached-password flag and
 * the target display name. The same flag goes to the base, so a placeholder password is set before
 * showing. OpenModal(out) blocks until the dialog closes, then returns the service's credentials,
 * or null when there is no window.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.CredentialsModals;
using DpackCollector.Models.DataModels;
using DpackCollector.Services.Modals.CredentialsServices;

namespace DpackCollector.Controllers.Modals.CredentialsControllers
{
    public class LinuxCredentialsController : CredentialsControllerBase<LinuxCredentialsModal, LinuxCredentialsService>
    {
        public LinuxCredentialsController(string userName, bool passwordIsCached, string targetDisplayName)
            : base(new LinuxCredentialsModal(), passwordIsCached)
        {
            _service = new LinuxCredentialsService(this);

            _modal.DataContext = _service.GetViewModel(userName, passwordIsCached, targetDisplayName);
        }

        public override void OpenModal(out CredentialsResponseModel model)
        {
            if (_modal == null)
            {
                model = null;
                return;
            }

            ShowDialogModal();

            model = _service.GetCredentialsResponseModel();
        }
    }
}
