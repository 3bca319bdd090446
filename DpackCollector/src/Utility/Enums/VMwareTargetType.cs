namespace DpackCollector.Utility.Enums
{
    /// <summary>
    /// VMware target scope: a cluster, value zero, or a datacenter, value one.
    /// </summary>
    public enum VMwareTargetType
    {
        CLUSTER, DATACENTER
    }
}
