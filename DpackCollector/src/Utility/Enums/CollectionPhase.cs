/*
 * Phases of a collection, from collecting info through running to success or error.
 */
namespace DpackCollector.Utility.Enums
{
    public enum CollectionPhase
    {
        None,
        CollectingInfo,
        Running,
        Success,
        Error
    }
}
