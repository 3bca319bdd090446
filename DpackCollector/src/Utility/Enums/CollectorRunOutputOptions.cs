/*
 * Output choices for a collector run, numbered from None as zero.
 */
namespace DpackCollector.Utility.Enums
{
    public enum CollectorRunOutputOptions
    {
        None,
        UploadNow,
        CreatePackage,
        UploadKit,
        Backup
    }
}
