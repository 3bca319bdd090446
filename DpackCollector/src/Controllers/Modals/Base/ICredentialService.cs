/*
 * Supplies a credentials response model on request, without taking any arguments.
 */
using DpackCollector.Models.DataModels;

namespace DpackCollector.Controllers.Modals.Base
{
    public interface ICredentialService
    {
        CredentialsResponseModel GetCredentialsResponseModel();
    }
}
