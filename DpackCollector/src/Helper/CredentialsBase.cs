/*
 * Defines the credential providers, one sealed class per CredentialTypes value. Each is tagged
 * with CredentialProvider so that CredentialsHelper can find it by reflection and create it
 * through its parameterless constructor. Each GetCredentials builds a new modal controller, lets
 * it fill _creds through an out argument while it is open, and returns that model. The Windows and
 * Linux providers allow earlier credentials to be reused; the Unity, sudo and Active Directory
 * ones do not.
 */
using DpackCollector.Controllers.Modals.CredentialsControllers;
using DpackCollector.Models.DataModels;
using DpackCollector.Utility.Attributes;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Helper
{
    public abstract class CredentialsBase : ICredentialsProvider
    {
        /// <summary>
        /// This is reassigned through the out argument on every GetCredentials call, so it holds
        /// only the latest result.
        /// </summary>
        protected CredentialsResponseModel _creds = new CredentialsResponseModel();

        protected CredentialsHelper CredentialsInstance => CredentialsHelper.Instance;

        public abstract CredentialsResponseModel GetCredentials(string userName, bool passwordIsCached, string targetDisplayName);
    }

    [CredentialProvider(CredentialTypes.WindowsModal, true)]
    public sealed class WindowsCredentials : CredentialsBase
    {
        public override CredentialsResponseModel GetCredentials(string userName, bool passwordIsCached, string targetDisplayName)
        {
            var cc = new CredentialsController(userName, passwordIsCached, targetDisplayName);
            cc.OpenModal(out _creds);
            return _creds;
        }
    }

    [CredentialProvider(CredentialTypes.LinuxModal, true)]
    public sealed class LinuxCredentials : CredentialsBase
    {
        public override CredentialsResponseModel GetCredentials(string userName, bool passwordIsCached, string targetDisplayName)
        {
            var lcc = new LinuxCredentialsController(userName, passwordIsCached, targetDisplayName);
            lcc.OpenModal(out _creds);
            return _creds;
        }
    }

    [CredentialProvider(CredentialTypes.UnityService, false)]
    public sealed class UnityCredentials : CredentialsBase
    {
        public override CredentialsResponseModel GetCredentials(string userName, bool passwordIsCached, string targetDisplayName)
        {
            // None of userName, passwordIsCached or targetDisplayName is passed to this
            // controller.
            var usc = new DpackCollector.Controllers.Modals.ConnectToArrayControllers.UnityServiceController();
            usc.OpenModal(out _creds);
            return _creds;
        }
    }

    [CredentialProvider(CredentialTypes.Sudo, false)]
    public sealed class SudoCredentials : CredentialsBase
    {
        public override CredentialsResponseModel GetCredentials(string userName, bool passwordIsCached, string targetDisplayName)
        {
            // Only the password cache flag and the target name are passed; the user name is not.
            var spc = new SudoPasswordController(passwordIsCached, targetDisplayName);
            spc.OpenModal(out _creds);
            return _creds;
        }
    }

    [CredentialProvider(CredentialTypes.ActiveDirectory, false)]
    public sealed class ActiveDirectoryCredentials : CredentialsBase
    {
        public override CredentialsResponseModel GetCredentials(string userName, bool passwordIsCached, string targetDisplayName)
        {
            // The target display name is not passed to this controller.
            var acc = new ADCredentialsController(userName, passwordIsCached);
            acc.OpenModal(out _creds);
            return _creds;
        }
    }
}
