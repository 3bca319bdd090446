/*
 * Drives a warning step that can become active only when the target manager's current error is the
 * unsupported-algorithms code. It forwards connection status and errors to a connect-to-array
 * modal, and once a connection succeeds it moves to the next step.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controllers.Modals.ConnectToArrayController;
using DpackCollector.Controllers.Modals.Interfaces;
using DpackCollector.Controls.Windows.Collectors;
using DpackCollector.Services.Collectors;
using DpackCollector.Utility.Enums;
using DotNetPLog;

namespace DpackCollector.Controllers.Windows.Collectors
{
    public class WarningController:LinkedListBaseController<_WarningControl,WarningService>, IConnectionControllerModal
    {
        /// <summary>
        /// Initialised so the modal calls have an instance before ConnectToTarget runs;
        /// ConnectToTarget swaps in a fresh one without opening it.
        /// </summary>
        private ConnectToArrayController connectionModal = new ConnectToArrayController();

        /// <summary>
        /// The collection type picks which warning view model the service returns.
        /// </summary>
        public WarningController(CollectionType type) : base(new _WarningControl())
        {
            _service = new WarningService(this);
            _panel.DataContext = _service.GetViewModel(type);
        }

        public override bool CanBeActive()
        {
            // The check consumes the error: it is reset to None whatever it was, so a second call
            // returns false unless the error is set again.
            var okay = TargetManager.Instance.CurrentError == ErrorCodes.PLOG_TARGET_ERROR_UNSUPPORTED_ALORITHMS;
            TargetManager.Instance.CurrentError = ErrorCodes.None;
            return okay;
        }

        public void ConnectToTarget()
        {
            connectionModal = new ConnectToArrayController();
        }

        public void OpenModal()
        {
            connectionModal.OpenModal();
        }

        public void ShowDialogModal()
        {
            connectionModal.ShowDialogModal();
        }

        public void CloseModal()
        {
            connectionModal.CloseModal();
        }

        public void HideModal()
        {
            connectionModal.HideModal();
        }

        public void UpdateConnectionStatus(Target target, ConnectionStatusType status)
        {
            connectionModal.UpdateConnectionStatus(target, status);
            // The modal receives the status first; only SUCCESS then advances to the next step,
            // passing false to GoNext.
            if (status == ConnectionStatusType.SUCCESS)
            {
                GoNext(false);
            }
        }

        public void UpdateConnectionStatus(Target target, string display, int progress)
        {
            connectionModal.UpdateConnectionStatus(target, display, progress);
        }

        public void UpdateConnectionStatus(string targetDisplayName, ConnectionStatusType connectionStatusType)
        {
            connectionModal.UpdateConnectionStatus(targetDisplayName, connectionStatusType);
        }

        public void SetConnectionError(Target target, string title, string body)
        {
            connectionModal.SetConnectionError(target, title, body);
        }

        public void RetryConnection()
        {
            
        }
    }
}
