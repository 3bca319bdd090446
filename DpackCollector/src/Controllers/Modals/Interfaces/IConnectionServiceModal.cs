/*
 * Declares the same status, error and retry members as IConnectionControllerModal but stands
 * alone, without the modal visibility calls, so implementing one does not satisfy the other.
 */
using DpackCollector.Utility.Enums;
using DotNetPLog;

namespace DpackCollector.Controllers.Modals.Interfaces
{
    public interface IConnectionServiceModal
    {
        void UpdateConnectionStatus(Target target, ConnectionStatusType status);

        void UpdateConnectionStatus(Target target, string display, int progress);

        void UpdateConnectionStatus(string targetDisplayName, ConnectionStatusType connectionStatusType);

        void SetConnectionError(Target target, string title, string body);

        void RetryConnection();
    }
}
