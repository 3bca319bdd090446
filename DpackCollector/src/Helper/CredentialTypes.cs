/*
 * Credential kinds, numbered from None as zero in declaration order; reordering changes their
 * numeric values.
 */
namespace DpackCollector.Helper
{
    public enum CredentialTypes
    {
        None,
        Page,
        WindowsModal,
        LinuxModal,
        UnityService,
        Automate,
        PreConfig,
        Sudo,
        ActiveDirectory
    }
}
