/*
 * Collection categories ServerAndVirt, Storage, DataProtection and File, after None as zero.
 */
namespace DpackCollector.Utility.Enums
{
    public enum CollectionCategory
    {
        None,
        ServerAndVirt,
        Storage,
        DataProtection,
        File
    }
}
