/*
 * Loading modal for an array connection. The service is created with this controller before the
 * window, the window's DataContext is the service's view model, and Cancel is passed to the
 * service.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Base;
using DpackCollector.Controls.Modals.GenericLoadingModal;
using DpackCollector.Services.Modals.ConnectToArrayServices;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Modals.ConnectToArrayController
{
    public class ConnectToArrayController : ConnectionControllerBase<GenericLoadingModal, ConnectToArrayService>
    {
        public ConnectToArrayController()
        {
            _service = new ConnectToArrayService(this);

            _modal = new GenericLoadingModal();

            _modal.DataContext = _service.GetViewModel();
        }

        public void Cancel()
        {
            _service.Cancel();
        }
    }
}
