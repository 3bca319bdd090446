namespace DpackCollector.Utility.Enums
{
    /// <summary>
    /// Log severities Info and Error, with None as zero.
    /// </summary>
    public enum LogSeverity
    {
        None,
        Info,
        Error
    }
}
