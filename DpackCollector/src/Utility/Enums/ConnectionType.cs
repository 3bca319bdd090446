/*
 * Connection kinds, with UNKNOWN as zero and an ACTIVE_DIRECTORY_RETRY variant.
 */
namespace DpackCollector.Utility.Enums
{
    public enum ConnectionType
    {
        UNKNOWN,
        LOCAL,
        REMOTE,
        ACTIVE_DIRECTORY,
        ACTIVE_DIRECTORY_RETRY,
        CONFIG,
        IMPORT_SERVER_LIST,
        AUTOMATE
    }
}
