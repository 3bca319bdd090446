/*
 * Wraps the AD connections modal as an ACTIVE_DIRECTORY connection controller. Its service gets
 * the select-servers step controller, and its view model is built from the given scan results.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controls.Modals.ConnectViaADModals;
using DpackCollector.Services.Modals.ConnectViaADServices;
using DotNetPLog;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Modals.ConnectViaADControllers
{
    public class ADConnectionsController : ConnectionControllerBaseTemp<ADConnectionsModal, ADConnectionsService>
    {
        public ADConnectionsController(SelectServersStepController selectServersController, ActiveDirectoryScanResults scanResults) : base(ConnectionType.ACTIVE_DIRECTORY)
        {
            _modal = new ADConnectionsModal();
            _service = new ADConnectionsService(this, selectServersController);

            _modal.DataContext = _service.GetViewModel(scanResults);
        }
    }
}
