/*
 * Loading modal for connecting to a list of servers. The constructor creates the service, then the
 * window bound to the service's view model. Status updates, connection errors and Cancel each go
 * straight to this service, while window handling and RetryConnection come from
 * ConnectionControllerBase.
 */
using DotNetPLog;
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.GenericLoadingModal;
using DpackCollector.Services.Modals.ConnectToRemoteServerServices;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Modals.ConnectToRemoteServerControllers
{
    public class ConnectToServerListController : ConnectionControllerBase<GenericLoadingModal, ConnectToServerListService>
    {
        public ConnectToServerListController()
        {
            _service = new ConnectToServerListService(this);

            _modal = new GenericLoadingModal();

            _modal.DataContext = _service.GetViewModel();
        }

        /// <summary>
        /// These overrides make the same calls to _service as the base methods, so changing them
        /// here changes behaviour only for this modal.
        /// </summary>
        public override void UpdateConnectionStatus(Target target, ConnectionStatusType status)
        {
            _service.UpdateConnectionStatus(target, status);
        }

        public override void UpdateConnectionStatus(Target target, string display, int progress)
        {
            _service.UpdateConnectionStatus(target, display, progress);
        }

        public override void UpdateConnectionStatus(string targetDisplayName, ConnectionStatusType connectionStatusType)
        {
            _service.UpdateConnectionStatus(targetDisplayName, connectionStatusType);
        }

        public override void SetConnectionError(Target target, string title, string body)
        {
            _service.SetConnectionError(target, title, body);
        }

        public void Cancel()
        {
            _service.Cancel();
        }
    }
}
