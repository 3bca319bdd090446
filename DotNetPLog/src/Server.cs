/*
 * Holds one server's inventory as settable properties: identity, hardware, CPU and memory,
 * interface counts by link speed, support flags and its disks. Disks starts as an empty list,
 * while NetworkInterfaces and the string properties stay null until assigned.
 */
using System.Collections.Generic;

namespace DotNetPLog
{
  public class Server
  {
    public string Name { get; set; }
    public string OperatingSystem { get; set; }
    public uint Id { get; set; }
    public string Manufacturer { get; set; }
    public string Model { get; set; }
    public string ServiceTag { get; set; }
    public string Domain { get; set; }
    public string ClusterName { get; set; }
    public double PhysicalMemoryMBs { get; set; }
    public uint GuestVMCount { get; set; }
    public bool NoSupportSplitLatency { get; set; }
    public bool NoSuppportQueueDepth { get; set; }
    public bool NoSupportSaturatedCores { get; set; }
    public int Interfaces1Gb { get; set; }
    public int Interfaces10Gb { get; set; }
    public int Interfaces100Mb { get; set; }
    public bool HostsVMs { get; set; }
    public NetworkInterface[] NetworkInterfaces { get; set; }
    public string CpuDescription { get; set; }
    public int CpuTotalCores { get; set; }
    public int CpuCount { get; set; }
    public bool IsVirtual { get; set; }

    /// <summary>
    /// A public field rather than a property, so callers add to this list in place.
    /// </summary>
    public List<Disk> Disks = new List<Disk>();
  }
}
