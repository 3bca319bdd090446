using System;

namespace DotNetPLog
{
  /// <summary>
  /// The servers found by an Active Directory scan, or the outcome of auto-connecting to them.
  /// Handle is the native list of a scan; it is zero for auto-connect results and for scans that a
  /// later ScanActiveDirectory call replaced.
  /// </summary>
  public class ActiveDirectoryScanResults
  {
    public ServerDescriptionFromActiveDirectory[] Servers { get; set; }
    public IntPtr Handle { get; set; }
  }
}
