/*
 * Connection receiver for runs with no visible progress. Every event except completion is ignored,
 * and collection begins once the number of completed targets equals the count given to the
 * constructor.
 */
using DotNetPLog;

namespace DpackCollector.Helper
{
    public sealed class FileConnectionProvider : ConnectionProviderBase
    {
        public FileConnectionProvider(int targets)
        {
            TargetCount = targets;
        }

        public override void ConnectionToTargetStarted(Target target)
        {
            return;
        }

        public override void ConnectionToTargetCancelled(Target target)
        {
            return;
        }

        public override void ConnectionToTargetCancelled(string targetDisplayName)
        {
            return;
        }

        public override void ConnectionToTargetComplete(Target target)
        {
            base.ConnectionToTargetComplete(target);
            // With 3 targets, the third completion takes TargetCount from 1 to 0 and starts
            // collection. Cancelled or failed targets are not counted.
            if (TargetCount == 0)
            {
                AppRunner.BeginCollection();
            }
        }

        public override void ConnectionToTargetFailed(Target target)
        {
            return;
        }

        public override void SetTargetCommunicationError(Target target, string title, string body)
        {
            return;
        }

        public override void UpdateTargetConnectionProgress(Target target, string display, int progressPercent)
        {
            return;
        }
    }
}
