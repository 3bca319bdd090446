using DotNetPLog;

namespace DpackCollector.Controllers.Modals.Interfaces
{
    /// <summary>
    /// Receives per-target connection events. A cancellation can be reported by Target or by
    /// display name alone. Same connection callbacks as IConnection, without StartConnection.
    /// </summary>
    public interface IConnectionProvider
    {
        void ConnectionToTargetStarted(Target target);

        void ConnectionToTargetCancelled(Target target);

        void ConnectionToTargetCancelled(string targetDisplayName);

        void ConnectionToTargetComplete(Target target);

        void ConnectionToTargetFailed(Target target);

        void SetTargetCommunicationError(Target target, string title, string body);

        /// <summary>
        /// Progress for one target, with the text to display beside it.
        /// </summary>
        void UpdateTargetConnectionProgress(Target target, string display, int progressPercent);
    }
}
