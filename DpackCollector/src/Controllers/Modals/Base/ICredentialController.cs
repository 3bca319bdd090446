/*
 * Credential modal control; one OpenModal overload returns the entered credentials through an out
 * parameter.
 */
using DpackCollector.Models.DataModels;

namespace DpackCollector.Controllers.Modals.Base
{
    public interface ICredentialController
    {
        void OpenModal(out CredentialsResponseModel creds);

        void OpenModal();

        void ShowDialogModal();

        void CloseModal();

        void HideModal();
    }
}
