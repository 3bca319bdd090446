/*
 * Display modes for an asset type: none, preview or limited preview.
 */
namespace DpackCollector.Utility.Attributes
{
    public enum AssetTypeDisplayMode
    {
        None,
        Preview,
        LimitedPreview
    }
}
