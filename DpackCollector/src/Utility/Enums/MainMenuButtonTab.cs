namespace DpackCollector.Utility.Enums
{
    /// <summary>
    /// Main menu tabs, from Collection to LaunchWebPortal, with None as zero.
    /// </summary>
    public enum MainMenuButtonTab
    {
        None, Collection, UploadSiokit, About,Help, LaunchWebPortal
    }
}
