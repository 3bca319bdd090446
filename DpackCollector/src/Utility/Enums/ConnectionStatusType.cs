/*
 * Connection states, from pending and in progress to success, cancelled, skipped or failed.
 */
namespace DpackCollector.Utility.Enums
{
    public enum ConnectionStatusType
    {
        PENDING,
        IN_PROGRESS,
        SUCCESS,
        CANCELLED,
        SKIPPED,
        FAILED
    }
}
