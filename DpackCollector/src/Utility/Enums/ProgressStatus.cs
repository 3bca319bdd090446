namespace DpackCollector.Utility.Enums
{
    /// <summary>
    /// Progress states, including pause, reconnecting, error, upload preparation, completion and
    /// cancellation.
    /// </summary>
    public enum ProgressStatus
    {
        None,
        Running,
        Pause,
        Reconnecting,
        Error,
        PreparingUpload,
        Complete,
        Cancel
    }
}
