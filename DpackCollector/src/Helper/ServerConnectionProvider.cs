/*
 * Connection receiver that shows progress in a connection modal. Each event is mapped to an
 * UpdateConnectionStatus call with a ConnectionStatusType, or to SetConnectionError for
 * communication errors. The modal is supplied once through the constructor and must not be null,
 * because every callback calls it directly.
 */
using DotNetPLog;
using DpackCollector.Controllers.Modals.Interfaces;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Helper
{
    public sealed class ServerConnectionProvider : ConnectionProviderBase
    {
        private IConnectionControllerModal _currentConnection;

        public ServerConnectionProvider(IConnectionControllerModal currentConnection)
        {
            _currentConnection = currentConnection;
        }

        public override void ConnectionToTargetStarted(Target target)
        {
            // The modal is opened before the first status update, so the in-progress state has a
            // window to appear in.
            _currentConnection.OpenModal();
            _currentConnection.UpdateConnectionStatus(target, ConnectionStatusType.IN_PROGRESS);
        }

        public override void ConnectionToTargetCancelled(Target target)
        {
            _currentConnection.UpdateConnectionStatus(target, ConnectionStatusType.CANCELLED);
        }

        public override void ConnectionToTargetCancelled(string targetDisplayName)
        {
            _currentConnection.UpdateConnectionStatus(targetDisplayName, ConnectionStatusType.CANCELLED);
        }

        public override void ConnectionToTargetComplete(Target target)
        {
            // The base method is not called, so TargetCount is not decremented for server
            // connections.
            _currentConnection.UpdateConnectionStatus(target, ConnectionStatusType.SUCCESS);
        }

        public override void ConnectionToTargetFailed(Target target)
        {
            _currentConnection.UpdateConnectionStatus(target, ConnectionStatusType.FAILED);
        }

        public override void SetTargetCommunicationError(Target target, string title, string body)
        {
            _currentConnection.SetConnectionError(target, title, body);
        }

        public override void UpdateTargetConnectionProgress(Target target, string display, int progressPercent)
        {
            _currentConnection.UpdateConnectionStatus(target, display, progressPercent);
        }
    }
}
