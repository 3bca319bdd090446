/*
 * Callbacks for the connection phase: start connecting to an address, then report each target's
 * start, progress percentage, completion, failure, cancellation by target or display name, or a
 * communication error with a title and body.
 */
using DotNetPLog;

namespace DpackCollector.Controllers.Modals.Interfaces
{
    public interface IConnection
    {
        void StartConnection(string address);

        void ConnectionToTargetStarted(Target target);

        void ConnectionToTargetCancelled(Target target);

        void ConnectionToTargetCancelled(string targetDisplayName);

        void ConnectionToTargetComplete(Target target);

        void ConnectionToTargetFailed(Target target);

        void SetTargetCommunicationError(Target target, string title, string body);

        void UpdateTargetConnectionProgress(Target target, string display, int progressPercent);
    }
}
