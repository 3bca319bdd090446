/*
 * Extends the connection modal contract with storage of previous credentials and a UsingPrevious
 * flag.
 */
using DpackCollector.Models.DataModels;
using DotNetPLog;

namespace DpackCollector.Controllers.Modals.Interfaces
{
    public interface IConnectionController : IConnectionControllerModal
    {
        bool UsingPrevious { get; set; }
        CredentialsResponseModel GetPreviousCredentials();

        void SetPreviousCredentials(CredentialsResponseModel credentials);
    }
}
