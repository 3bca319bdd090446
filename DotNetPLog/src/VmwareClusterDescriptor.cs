/*
 * Names one VMware cluster with its datacenter, its MorValue and MorType, and Index. The
 * constructor sets every field once; only Selected stays writable, so the selection can change
 * afterwards.
 */
namespace DotNetPLog
{
  public class VmwareClusterDescriptor
  {
    public readonly string DatacenterName;
    public readonly string ClusterName;
    public readonly string MorValue;
    public readonly string MorType;
    public bool Selected;
    public readonly int Index;

    public VmwareClusterDescriptor(
      string datacenterName,
      string clusterName,
      string morValue,
      string morType,
      bool selected,
      int index)
    {
      this.DatacenterName = datacenterName;
      this.ClusterName = clusterName;
      this.MorValue = morValue;
      this.MorType = morType;
      this.Selected = selected;
      this.Index = index;
    }
  }
}
