using System;

namespace DotNetPLog
{
  /// <summary>
  /// A previously saved run configuration, as read back by DotNetPLog.ReadPreviousConfigFile.
  /// </summary>
  public class ConfigFile
  {
    public bool Anonymize { get; set; }
    public bool IncludeInstalledApps { get; set; }
    public bool UseWebService { get; set; }
    public bool IsInventoryScan { get; set; }
    public TimeSpan Duration { get; set; }
    public TargetConfiguration[] Targets { get; set; }

    /// <summary>
    /// One saved target: how to reach it and its address.
    /// </summary>
    public class TargetConfiguration
    {
      public enum TargetProtocol
      {
        LOCAL,
        REMOTE_UNIX,
        REMOTE_WINDOWS,
        REMOTE_VCENTER
      }

      public TargetProtocol Protocol { get; set; }
      public string Address { get; set; }
    }
  }
}
