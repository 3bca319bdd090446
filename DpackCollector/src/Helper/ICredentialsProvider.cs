/*
 * Same credential lookup as ICredentials, but taking the username first and the display name last.
 */
using DpackCollector.Models.DataModels;

namespace DpackCollector.Helper
{
    public interface ICredentialsProvider
    {
        CredentialsResponseModel GetCredentials(string userName, bool passwordIsCached, string targetDisplayName);
    }
}
