namespace DpackCollector.Utility.Settings
{
    /// <summary>
    /// Target settings node names for address, username and password.
    /// </summary>
    public enum TargetInfoNodes
    {
        None,
        Address,
        Username,
        Password
    }
}
