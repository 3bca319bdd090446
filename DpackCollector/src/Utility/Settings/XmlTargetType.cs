namespace DpackCollector.Utility.Settings
{
    /// <summary>
    /// Target kinds named in settings XML: Local, Linux, Vcenter, Windows and Ssh.
    /// </summary>
    public enum XmlTargetType
    {
        None,
        Local,
        Linux,
        Vcenter,
        Windows,
        Ssh
    }
}
