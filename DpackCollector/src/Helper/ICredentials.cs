/*
 * Returns credentials for a target, given its display name, a cached username and a
 * cached-password flag.
 */
using DpackCollector.Models.DataModels;

namespace DpackCollector.Helper
{
    public interface ICredentials
    {
        CredentialsResponseModel GetCredentials(string targetDisplayName, string cachedUsername, bool passwordIsCached);
    }
}
