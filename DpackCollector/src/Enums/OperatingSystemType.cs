/*
 * Operating system families recognised by the collector: Windows, Linux and VMware.
 */
namespace DpackCollector.Enums
{
    public enum OperatingSystemType
    {
        WINDOWS,
        LINUX,
        VMWARE

    }
}
