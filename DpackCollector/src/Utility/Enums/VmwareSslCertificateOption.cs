namespace DpackCollector.Utility.Enums
{
    /// <summary>
    /// Choices for VMware SSL certificates: none, Windows certificate store, chosen files or clear.
    /// </summary>
    public enum VmwareSslCertificateOption
    {
        NONE,
        WINDOWS_CERT_STORE,
        CHOOSE_FILES,
        CLEAR
    }
}
