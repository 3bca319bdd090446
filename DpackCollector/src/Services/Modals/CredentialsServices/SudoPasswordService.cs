/*
 * Asks for a sudo password for a target, with no user name involved, and turns the answer into a
 * credentials response whose UserName is always null. GetViewModel builds and keeps the view model
 * that GetCredentialsResponseModel later reads, so they must be called in that order.
 */
using DotNetPLog;
using DpackCollector.Controllers.Modals.CredentialsControllers;
using DpackCollector.Models.Classes;
using DpackCollector.Models.Commands;
using DpackCollector.Models.DataModels;
using DpackCollector.Models.ViewModels.Modals.CredentialsViewModels;

namespace DpackCollector.Services.Modals.CredentialsServices
{
    public class SudoPasswordService : Controllers.Modals.Base.CredentialsServiceBase<SudoPasswordController, SudoPasswordViewModel>
    {
        public SudoPasswordService(SudoPasswordController controller) : base(controller) { }

        public SudoPasswordViewModel GetViewModel(string targetDisplayName, bool isSudoPasswordCached)
        {
            SudoPasswordViewModel viewModel = new SudoPasswordViewModel()
            {
                Title = Strings.GetString(Strings.StringIndex.SudoPasswordViewModel_Title),
                Notes = Strings.GetString(Strings.StringIndex.SudoPasswordViewModel_Notes),
                Password = new SecureStringField()
                {
                    Label = Strings.GetString(Strings.StringIndex.GenericTextBoxLabel_Password),
                    Value = null
                },
                PasswordIsCached = isSudoPasswordCached,
                OkButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_OK),
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel),
            };

            // With a cached sudo password, OK is enabled even while the box is empty; otherwise
            // the password must have non-zero length.
            viewModel.OK = new RelayCommand(
                (x) => (viewModel.PasswordIsCached || (viewModel.Password != null && viewModel.Password.Value != null && viewModel.Password.Value.Length > 0)),
                (x) => ReturnModal(viewModel));

            viewModel.Cancel = new RelayCommand((x) => ReturnModal(viewModel, true));

            _viewModel = viewModel;
            return viewModel;
        }

        /// <summary>
        /// Password is null when the cached one is in use. Cancel mirrors the flag set by the
        /// button that closed the dialog.
        /// </summary>
        public override CredentialsResponseModel GetCredentialsResponseModel()
        {
            CredentialsResponseModel responseModel = new CredentialsResponseModel()
            {
                Cancel = _viewModel.Cancelled,
                UserName = null,
                Password = !_viewModel.PasswordIsCached ? _viewModel.Password.Value : null
            };

            return responseModel;
        }

        /// <summary>
        /// The default of false means OK reports not cancelled; only the Cancel command passes
        /// true.
        /// </summary>
        private void ReturnModal(SudoPasswordViewModel viewModel, bool cancelled = false)
        {
            viewModel.Cancelled = cancelled;
            _controller.CloseModal();
        }
    }
}
