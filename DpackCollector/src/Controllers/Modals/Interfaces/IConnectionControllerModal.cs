/*
 * Core connection-modal contract, extended by the controller, service and parent interfaces:
 * status updates in three forms, an error with title and body, retry, and calls to open, show,
 * close or hide the modal.
 */
using DpackCollector.Utility.Enums;
using DotNetPLog;

namespace DpackCollector.Controllers.Modals.Interfaces
{
    public interface IConnectionControllerModal
    {
        void UpdateConnectionStatus(Target target, ConnectionStatusType status);

        void UpdateConnectionStatus(Target target, string display, int progress);

        void UpdateConnectionStatus(string targetDisplayName, ConnectionStatusType connectionStatusType);

        void SetConnectionError(Target target, string title, string body);

        void RetryConnection();

        void OpenModal();

        void ShowDialogModal();

        void CloseModal();

        void HideModal();
    }
}
