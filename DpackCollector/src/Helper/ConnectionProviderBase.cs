/*
 * Base class for connection event receivers that counts down outstanding targets. TargetCount
 * starts at 1, each completed target subtracts one, and subclasses decide what to do when it
 * reaches zero.
 */
using DotNetPLog;
using DpackCollector.Controllers.Modals.Interfaces;

namespace DpackCollector.Helper
{
    public abstract class ConnectionProviderBase : IConnectionProvider
    {
        protected int TargetCount = 1;

        public abstract void ConnectionToTargetStarted(Target target);

        public abstract void ConnectionToTargetCancelled(Target target);

        public abstract void ConnectionToTargetCancelled(string targetDisplayName);

        public virtual void ConnectionToTargetComplete(Target target)
        {
            // An override that does not call this base leaves the count unchanged.
            TargetCount--;
        }

        public abstract void ConnectionToTargetFailed(Target target);

        public abstract void SetTargetCommunicationError(Target target, string title, string body);

        public abstract void UpdateTargetConnectionProgress(Target target, string display, int progressPercent);
    }
}
