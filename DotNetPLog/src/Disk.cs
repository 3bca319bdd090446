using System;

namespace DotNetPLog
{
  /// <summary>
  /// One disk (device) reported by the library. Capacities are in bytes, computed from the native
  /// block counts; Handle is the native device pointer and Server the machine the disk belongs to.
  /// </summary>
  public class Disk
  {
    public IntPtr Handle { get; set; }
    public uint Id { get; set; }
    public uint ClusterId { get; set; }
    public string Name { get; set; }
    public string SerialNumber { get; set; }
    public ulong CapacityBytes { get; set; }
    public ulong CapacityFree { get; set; }
    public ulong CapacityUsed { get; set; }
    public Server Server { get; set; }
  }
}
