/*
 * Bundles one progress update for a target: time remaining, target and web-service status, and
 * arrays of disk, server and interface performance.
 */
using System;

namespace DotNetPLog
{
  public class TargetProgressReport
  {
    public TimeSpan TimeRemaining { get; set; }
    public Target Target { get; set; }
    public TargetStatus TargetStatus { get; set; }
    public WebServiceStatus WebServiceStatus { get; set; }
    public DiskPerformance[] DiskPerformances { get; set; }
    public ServerPerformance[] ServerPerformances { get; set; }
    public NetInterfacePerformance[] NetInterfacePerformances { get; set; }
  }
}
