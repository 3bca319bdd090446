/*
 * Credential dialog with no cached password. OpenModal(out) blocks in ShowDialogModal until the
 * window closes, and only then reads the credentials from the service. It returns null if there is
 * no window.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.ConnectToArrayModals;
using DpackCollector.Models.DataModels;
using DpackCollector.Services.Modals.ConnectToArrayServices;

namespace DpackCollector.Controllers.Modals.ConnectToArrayControllers
{
    public class UnityServiceController : CredentialsControllerBase<UnityServiceModal, UnityServiceService>
    {
        public UnityServiceController() : base(new UnityServiceModal(), false)
        {
            _service = new UnityServiceService(this);

            _modal.DataContext = _service.GetViewModel();
        }

        public override void OpenModal(out CredentialsResponseModel creds)
        {
            if (_modal == null)
            {
                creds = null;
                return;
            }

            ShowDialogModal();

            creds = _service.GetCredentialsResponseModel();
        }
    }

}
