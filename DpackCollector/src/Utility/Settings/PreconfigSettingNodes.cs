namespace DpackCollector.Utility.Settings
{
    /// <summary>
    /// Preconfiguration setting node names: IsSmokeTest, DurationHours, DurationDays and
    /// WebService.
    /// </summary>
    public enum PreConfigSettingNodes
    {
        None,
        IsSmokeTest,
        DurationHours,
        DurationDays,
        WebService
    }
}
