/*
 * Receives per-target progress reports and communication errors during a collector run.
 */
using DotNetPLog;

namespace DpackCollector.Controllers.Interfaces
{
    public interface ICollectorRunProgress
    {
        void UpdateProgress(TargetProgressReport report);

        void SetTargetCommunicationError(Target target);
    }
}
