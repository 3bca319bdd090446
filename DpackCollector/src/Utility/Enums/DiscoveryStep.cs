/*
 * Discovery steps, numbered from EULA as zero through SELECT_SERVERS as five in declaration order.
 */
namespace DpackCollector.Utility.Enums
{
    public enum DiscoveryStep
    {
        EULA,
        CONFIRM_IDENTITY,
        DEMO_COLLECTOR_TERMS,
        SAVED_CONFIG_OPTION,
        LIVESTREAM_OPTION,
        SELECT_SERVERS
    }
}
