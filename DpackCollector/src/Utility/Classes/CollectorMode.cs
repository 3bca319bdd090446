/*
 * Collector run modes: manual, preconfigured or automatic, with None as the zero value.
 */
namespace DpackCollector.Utility.Classes
{
    public enum CollectorMode
    {
        None,
        Manual,
        PreConfig,
        Automatic
    }
}
