/*
 * Distinguishes a local disk, value zero, from a shared disk, value one.
 */
namespace DpackCollector.Utility.Enums
{
    public enum DiskType
    {
        LOCAL_DISK, SHARED_DISK
    }
}
