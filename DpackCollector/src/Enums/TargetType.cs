/*
 * Classifies a target as hypervisor, virtual or physical; values follow declaration order.
 */
namespace DpackCollector.Enums
{
    public enum TargetType
    {
        HYPERVISOR,
        VIRTUAL,
        PHYSICAL
    }
}
