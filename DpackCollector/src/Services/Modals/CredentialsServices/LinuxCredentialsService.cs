/*
 * Runs a Linux login modal in two stages. The first stage takes a user name and password. Pressing
 * Next then reveals a second stage that asks either for a sudo password or for a separate
 * superuser name and password. The Next command's predicate decides which combination of fields is
 * complete enough to go on. GoNext moves from the first stage to the second, or closes the modal
 * once the second stage is shown. GetCredentialsResponseModel reads ShowSuperUserPrompt and the
 * filled fields to decide whether to return sudo or superuser credentials.
 */
using DotNetPLog;
using static DotNetPLog.Strings;
using System.Security;
using System.Windows;
using DpackCollector.Controllers.Modals.CredentialsControllers;
using DpackCollector.Models.Commands;
using DpackCollector.Models.DataModels;
using DpackCollector.Models.ViewModels.Modals.CredentialsViewModels;

using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Helper;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Services.Modals.CredentialsServices
{
    public class LinuxCredentialsService : CredentialsServiceBase<LinuxCredentialsController, LinuxCredentialsViewModel>
    {
        public LinuxCredentialsService(LinuxCredentialsController controller) : base(controller)
        {

        }

        /// <summary>
        /// Starts at the first stage with empty secure strings, so the Length checks in the
        /// predicate never meet a null value. A null or empty user name becomes an empty string.
        /// </summary>
        public LinuxCredentialsViewModel GetViewModel(string userName, bool passwordIsCached, string serverName)
        {
            LinuxCredentialsViewModel viewModel = new LinuxCredentialsViewModel
            {
                TitleText = Strings.GetString(StringIndex.LinuxCredentials_Title),
                InstructionText = Strings.GetString(StringIndex.LinuxCredentials_Instructions),
                UsernameTextBoxLabel = Strings.GetString(StringIndex.LinuxCredentials_UsernameTextBoxLabel),
                SudoInstructionsParagraph = Strings.GetString(StringIndex.LinuxCredentials_SudoInstructions),
                SuperUsernameTextBoxLabel = Strings.GetString(StringIndex.LinuxCredentials_SuperUsernameTextBoxLabel),
                SudoPasswordToolTip = Strings.GetString(StringIndex.LinuxCredentials_SudoPasswordToolTip),
                SuperUserUsernameToolTip = Strings.GetString(StringIndex.LinuxCredentials_SudoPasswordToolTip),
                NextButtonText = Strings.GetString(StringIndex.GenericButtonText_Next),
                ServerName = serverName,
                ShowSuperUserPrompt = false,
                SudoEnabled = true,
                SuperUserEnabled = true,
                PasswordIsCached = passwordIsCached,
                UsernameText = !string.IsNullOrEmpty(userName) ? userName : string.Empty,
                SuperUserUsernameText = string.Empty,
                UsernamePassword = new Models.Classes.SecureStringField
                {
                    Label = Strings.GetString(StringIndex.LinuxCredentials_PasswordTextBoxLabel),
                    Value = new SecureString()
                },

                SudoPassword = new Models.Classes.SecureStringField
                {
                    Label = Strings.GetString(StringIndex.LinuxCredentials_SudoPasswordtextBoxLabel),
                    Value = new SecureString()
                },

                SuperUserPassword = new Models.Classes.SecureStringField
                {
                    Label = Strings.GetString(StringIndex.LinuxCredentials_SuperPasswordTextBoxLabel),
                    Value = new SecureString()
                }
            };

            // Both stages need a user name and password. At the second stage, the superuser name
            // and password must also be both filled or both empty. For example, a superuser name
            // "admin" with an empty superuser password keeps Next disabled. With both superuser
            // fields empty, Next is enabled, and the sudo password path is used.
            System.Predicate<object> canClickNext = x => (!this._viewModel.ShowSuperUserPrompt && this._viewModel.UsernameText.Length > 0 && this._viewModel.UsernamePassword.Value.Length > 0) ||
                    (this._viewModel.ShowSuperUserPrompt && this._viewModel.UsernameText.Length > 0 && this._viewModel.UsernamePassword.Value.Length > 0 &&
                    ((this._viewModel.SuperUserUsernameText.Length > 0 && this._viewModel.SuperUserPassword.Value.Length > 0) || (this._viewModel.SuperUserUsernameText.Length == 0 && this._viewModel.SuperUserPassword.Value.Length == 0)));

            viewModel.NextButtonAction = new RelayCommand(canClickNext, x => this.GoNext());

            viewModel.QuitButtonAction = new RelayCommand(x => this.Quit());

            this._viewModel = viewModel;

            return viewModel;
        }

        public override CredentialsResponseModel GetCredentialsResponseModel()
        {
            CredentialsResponseModel model = new CredentialsResponseModel
            {
                Cancel = this._viewModel.IsCancelled,
                UserName = this._viewModel.UsernameText,
                Password = this._viewModel.UsernamePassword.Value
            };
            
            // At the second stage, empty superuser fields mean sudo is used, and an empty sudo
            // password is sent as null rather than as an empty secure string. Otherwise the
            // superuser pair is returned instead of a sudo password.
            if (this._viewModel.ShowSuperUserPrompt)
            {
                if(this._viewModel.SuperUserUsernameText.Length == 0 && this._viewModel.SuperUserPassword.Value.Length == 0)
                {
                    model.SudoPassword = this._viewModel.SudoPassword.Value.Length == 0 ? null : this._viewModel.SudoPassword.Value;
                }
                else
                {
                    model.suUsername = this._viewModel.SuperUserUsernameText;
                    model.suPassword = this._viewModel.SuperUserPassword.Value;
                }
                
            }

            return model;
        }

        private void GoNext()
        {
            // At the first stage, a user named "root" in any letter case closes the modal straight
            // away. Every user, including root, then has ShowSuperUserPrompt set to true, so the
            // next press of Next closes the modal.
            if (!this._viewModel.ShowSuperUserPrompt)
            {
                bool isRoot = this._viewModel.UsernameText.ToLowerInvariant() == "root";
                if (isRoot)
                {
                    this._controller.CloseModal();
                }

                this._viewModel.ShowSuperUserPrompt = true;
                return;
            }

            this._controller.CloseModal();
        }

        /// <summary>
        /// Marks the response as cancelled before closing, so the caller can tell quitting apart
        /// from finishing.
        /// </summary>
        private void Quit()
        {
            this._viewModel.IsCancelled = true;
            this._controller.CloseModal();
        }
    }
}
