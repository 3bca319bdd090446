/*
 * Describes one target: its name, native handle, protocol, whether it is local and whether the
 * user cancelled its connection.
 */
using System;

namespace DotNetPLog
{
  public class Target
  {
    public String Name { get; set; }
    public IntPtr Handle { get; set; }
    public TargetProtocolType Protocol { get; set; }
    public Boolean IsLocalTarget { get; set; }
    public Boolean WasConnectionCancelledByUser { get; set; }

    /// <summary>
    /// Recomputed from Protocol on every read: true only for WMI, SSH, VMware, PDH and TEST, values
    /// 1 to 5.
    /// </summary>
    public Boolean IsLegacyDpack
    {
      get
      {
        return Protocol == TargetProtocolType.TARGET_PDH ||
          Protocol == TargetProtocolType.TARGET_SSH ||
          Protocol == TargetProtocolType.TARGET_TEST ||
          Protocol == TargetProtocolType.TARGET_VMWARE ||
          Protocol == TargetProtocolType.TARGET_WMI;
      }
    }
  }
}
