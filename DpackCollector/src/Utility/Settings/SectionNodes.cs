namespace DpackCollector.Utility.Settings
{
    /// <summary>
    /// Settings section node names: Target and Session, after None.
    /// </summary>
    public enum SectionNodes
    {
        None,
        Target,
        Session
    }
}
