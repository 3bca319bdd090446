/*
 * Drives the Active Directory credentials dialog. GetViewModel builds and keeps the view model,
 * and the OK and Cancel commands record whether the user cancelled and then close the dialog.
 * GetCredentialsResponseModel later turns the kept view model into the response, so GetViewModel
 * must have run before it.
 */
using DotNetPLog;
using DpackCollector.Controllers.Modals.CredentialsControllers;
using DpackCollector.Models.Classes;
using DpackCollector.Models.Commands;
using DpackCollector.Models.DataModels;
using DpackCollector.Models.ViewModels.Modals.CredentialsViewModels;
using System.Security.Principal;

namespace DpackCollector.Services.Modals.CredentailsServices
{
    public class ADCredentialsService : Controllers.Modals.Base.CredentialsServiceBase<ADCredentialsController, ADCredentialsViewModel>
    {
        public ADCredentialsService(ADCredentialsController controller) : base(controller) { }

        public ADCredentialsViewModel GetViewModel(string userName, bool passwordIsCached)
        {
            ADCredentialsViewModel viewModel = new ADCredentialsViewModel
            {
                Title = Strings.GetString(Strings.StringIndex.ADCredentialsViewModel_Title),
                Notes = Strings.GetString(Strings.StringIndex.ADCredentialsViewModel_Notes),
                UserName = new StringField
                {
                    Label = Strings.GetString(Strings.StringIndex.GenericTextBoxLabel_Username),
                    Value = !string.IsNullOrEmpty(userName) ? userName : GetUsernameWithDomain()
                },
                Password = new SecureStringField(){
                    Label = Strings.GetString(Strings.StringIndex.GenericTextBoxLabel_Password),
                    Value = null
                },
                PasswordIsCached = passwordIsCached,
                OkButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_OK),
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel),
            };

            // OK is enabled only when the user name is non-empty and the password has non-zero
            // length. If a password is already cached, the password box may stay empty.
            viewModel.OK = new RelayCommand(
                (x) => !string.IsNullOrEmpty(viewModel.UserName.Value) && (viewModel.PasswordIsCached || (viewModel.Password != null && viewModel.Password.Value != null && viewModel.Password.Value.Length > 0)),
                (x) => ReturnModal(viewModel));

            viewModel.Cancel = new RelayCommand((x) => ReturnModal(viewModel, true));

            _viewModel = viewModel;
            return viewModel;
        }

        /// <summary>
        /// When the password is cached, the response carries null instead of the box's value.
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

        private string GetUsernameWithDomain()
        {
            return WindowsIdentity.GetCurrent().Name;
        }

        /// <summary>
        /// Cancelled is set before closing, so the flag is already in place when
        /// GetCredentialsResponseModel is read after the dialog closes.
        /// </summary>
        private void ReturnModal(ADCredentialsViewModel viewModel, bool cancelled = false)
        {
            viewModel.Cancelled = cancelled;
            _controller.CloseModal();
        }
    }
}
