namespace DpackCollector.Utility.Enums
{
    /// <summary>
    /// None plus one target error code fixed at an explicit value.
    /// </summary>
    public enum ErrorCodes
    {
        None,
        PLOG_TARGET_ERROR_UNSUPPORTED_ALORITHMS = 2005
    }
}
