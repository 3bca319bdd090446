/*
 * Sets up the modal for connecting to the local system. The base class is tagged with the LOCAL
 * connection type, and the modal is bound to a view model from a service that holds this
 * controller.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.ConnectToLocalSystemModals;
using DpackCollector.Services.Modals.ConnectToLocalSystemServices;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Modals.ConnectToLocalSystemControllers
{
    public class LocalSystemConnectionController : ConnectionControllerBaseTemp<LocalSystemConnectionModal, LocalSystemConnectionService>
    {
        public LocalSystemConnectionController() : base(ConnectionType.LOCAL)
        {
            _modal = new LocalSystemConnectionModal();
            _service = new LocalSystemConnectionService(this);
            _modal.DataContext = _service.GetViewModel();
        }

        public void StartConnection()
        {
            // The connection work belongs to the service. This controller only forwards the call,
            // so the constructor must already have set _service.
            _service.StartConnection();
        }
    }
}
