/*
 * Drives the generic credentials dialog for one target. GetViewModel formats the target's display
 * name into the notes, prefills the user name if one is given, and keeps the view model. The
 * commands record cancellation and close the dialog, and GetCredentialsResponseModel then copies
 * the kept view model into a response. Calling GetCredentialsResponseModel before GetViewModel
 * would find no view model.
 */
using DotNetPLog;
using DpackCollector.Controllers.Modals.CredentialsControllers;
using DpackCollector.Models.Classes;
using DpackCollector.Models.Commands;
using DpackCollector.Models.DataModels;
using DpackCollector.Models.ViewModels.Modals.CredentialsViewModels;

namespace DpackCollector.Services.Modals.CredentialsServices
{
    public class CredentialsService : Controllers.Modals.Base.CredentialsServiceBase<CredentialsController, CredentialsViewModel>
    {

        public CredentialsService(CredentialsController controller) : base(controller)
        {
        }

        public CredentialsViewModel GetViewModel(string userName, bool passwordIsCached, string targetDisplayName)
        {
            var notes = Strings.GetString(Strings.StringIndex.CredentialsViewModel_Notes);
            // Unlike the Active Directory dialog, a missing user name leaves the box empty instead
            // of filling in the current Windows account.
            CredentialsViewModel viewModel = new CredentialsViewModel()
            {
                Title = Strings.GetString(Strings.StringIndex.CredentialsViewModel_Title),
                Notes = string.Format(notes, targetDisplayName),
                UserName = new StringField()
                {
                    Label = Strings.GetString(Strings.StringIndex.GenericTextBoxLabel_Username),
                    Value = !string.IsNullOrEmpty(userName) ? userName : string.Empty
                },
                Password = new SecureStringField()
                {
                    Label = Strings.GetString(Strings.StringIndex.GenericTextBoxLabel_Password),
                    Value = null
                },
                PasswordIsCached = passwordIsCached,
                OkButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_OK),
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel),
            };

            // A user name is always required. A password of non-zero length is required only when
            // none is cached.
            viewModel.OK = new RelayCommand(
                (x) => !string.IsNullOrEmpty(viewModel.UserName.Value) && (viewModel.PasswordIsCached || (viewModel.Password != null && viewModel.Password.Value != null && viewModel.Password.Value.Length > 0)),
                (x) => ReturnModal(viewModel));

            viewModel.Cancel = new RelayCommand((x) => ReturnModal(viewModel, true));

            _viewModel = viewModel;
            return viewModel;
        }


        /// <summary>
        /// Cancel reflects the button the user pressed. When the password is cached, Password is
        /// left null, so the empty box value is never passed on.
        /// </summary>
        public override CredentialsResponseModel GetCredentialsResponseModel()
        {
            CredentialsResponseModel responseModel = new CredentialsResponseModel()
            {
                Cancel = _viewModel.Cancelled,
                UserName = _viewModel.UserName.Value,
                Password = !_viewModel.PasswordIsCached ? _viewModel.Password.Value : null
            };

            return responseModel;
        }


        /// <summary>
        /// Cancelled is set before closing so the flag is ready for the response.
        /// </summary>
        private void ReturnModal(CredentialsViewModel viewModel, bool cancelled = false)
        {
            viewModel.Cancelled = cancelled;
            _controller.CloseModal();
        }
    }
}
