/*
 * Wraps the AD connection-errors modal as an ACTIVE_DIRECTORY_RETRY connection controller. The
 * modal is built before the service because the service takes it as an argument. The view model is
 * built from the scan results, and RefreshScanResults lets the select-servers step push updated
 * results into it.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controls.Modals.ConnectViaADModals;
using DpackCollector.Services.Modals.ConnectViaADServices;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Modals.ConnectViaADControllers
{
    public class ADConnectionErrorsController : ConnectionControllerBaseTemp<ADConnectionErrorsModal, ADConnectionErrorsService>
    {
        public ADConnectionErrorsController(SelectServersStepController parentController, DotNetPLog.ActiveDirectoryScanResults scanResults) : base(ConnectionType.ACTIVE_DIRECTORY_RETRY)
        {
            _modal = new ADConnectionErrorsModal();

            _service = new ADConnectionErrorsService(this, parentController, _modal);

            _modal.DataContext = _service.GetViewModel(scanResults);
        }

        public void EnableModal()
        {
            // This only turns IsEnabled on. The completion path calls it after refreshing the
            // results, and the service when a retried connection has ended.
            _modal.IsEnabled = true;
        }

        /// <summary>
        /// The service rebuilds the modal's data from the new results. The modal is not re-enabled
        /// here.
        /// </summary>
        public void RefreshScanResults(DotNetPLog.ActiveDirectoryScanResults scanResults)
        {
            _service.RefreshDataContext(scanResults);
        }
    }
}
