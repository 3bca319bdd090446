namespace DpackCollector.Utility.Enums
{
    /// <summary>
    /// Exit reasons numbered implicitly from NONE as zero, so APP_CLOSED is one and
    /// IMMINENT_COLLECTOR_EXPIRATION is eight; reordering changes them.
    /// </summary>
    public enum ExitCodes
    {
        NONE,
        APP_CLOSED, //Closed the application 
        EULA_DECLINED,
        IDENTITY_NOT_CONFIRMED,
        DEMO_TERMS_DECLINED,
        COLLECTOR_RUN_CANCELLED,
        EXPIRED_OR_OBSOLETE_COLLECTOR,
        UNHANDLED_EXCEPTION,
        IMMINENT_COLLECTOR_EXPIRATION
    }
}
