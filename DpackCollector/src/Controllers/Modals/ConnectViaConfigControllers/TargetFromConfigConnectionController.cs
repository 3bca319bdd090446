/*
 * Handles the CONFIG connection type. It shows a generic loading modal bound to the service's view
 * model and forwards advancement to the next connection to that service.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.GenericLoadingModal;
using DpackCollector.Services.Modals.ConnectViaConfigServices;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Modals.ConnectViaConfigControllers
{
    public class TargetFromConfigConnectionController : ConnectionControllerBaseTemp<GenericLoadingModal, TargetFromConfigConnectionService>
    {
        public TargetFromConfigConnectionController() : base(ConnectionType.CONFIG)
        {
            _service = new TargetFromConfigConnectionService(this);
            _modal = new GenericLoadingModal();
            _modal.DataContext = _service.GetViewModel();
        }

        public void NextConnection()
        {
            // The service tracks which connection comes next; the controller keeps no position of
            // its own.
            _service.NextConnection();
        }
    }
}
