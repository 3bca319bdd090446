/*
 * Shows a loading modal while connections taken from a preconfigured connection list are made one
 * after another. Each status update either shows the modal with a connecting message or, on
 * success, hides it and starts the next connection. The service also serves as the credentials
 * provider, returning the credentials from the preconfigured connection. Cancel stops the current
 * target and shuts the application down.
 */
using DotNetPLog;
using static DotNetPLog.Strings;
using DpackCollector.Controllers.Modals.ConnectViaConfigControllers;
using DpackCollector.Models.Commands;
using DpackCollector.Models.DataModels;
using DpackCollector.Models.ViewModels.Modals.Generic;


using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Helper;
using DpackCollector.Utility.Enums;
using DpackCollector.Utility.Settings;

namespace DpackCollector.Services.Windows
{
    public class AutomateService : ConnectionServiceBase<AutomateController, GenericLoadingViewModel>, ICredentialsProvider
    {
        private PreConfigConnection _configConnection { get; set; }

        private CredentialsHelper CredentialsInstsance
        {
            get
            {
                return SingeltonBase<CredentialsHelper>.Instance;
            }
        }

        /// <summary>
        /// Config-file handling on the target manager is turned off when the service is built.
        /// </summary>
        public AutomateService(AutomateController controller) : base(controller)
        {
            this._configConnection = new PreConfigConnection();
            this._targetManager.ToggleConfigFile(false);
        }

        public GenericLoadingViewModel GetViewModel()
        {
            GenericLoadingViewModel viewModel = new GenericLoadingViewModel()
            {
                CancelButtonText = Strings.GetString(StringIndex.GenericButtonText_Cancel)
            };

            viewModel.CancelButtonAction = new RelayCommand(x => this.Cancel());

            this._viewModel = viewModel;

            return viewModel;
        }

        public void Cancel()
        {
            this._targetManager.CancelTargetConnection(this._target);
            this._controller.CloseModal();
            AppRunner.ShutdownApplication(ExitCodes.APP_CLOSED);
        }

        /// <summary>
        /// Null targets are ignored, and only IN_PROGRESS and SUCCESS change anything. The last
        /// target seen is stored so that Cancel knows which connection to stop.
        /// </summary>
        public override void UpdateConnectionStatus(Target target, ConnectionStatusType connectionStatusType)
        {
            if (target == null)
            {
                return;
            }
            this._target = target;

            if (connectionStatusType == ConnectionStatusType.IN_PROGRESS)
            {
                this._viewModel.ConnectingText = string.Format(Strings.GetString(StringIndex.LABEL_CONNECTING), target.Name);
                this._controller.OpenModal();
            }
            else if (connectionStatusType == ConnectionStatusType.SUCCESS)
            {
                this._controller.HideModal();
                this.ResetModal();
                // Hiding and resetting the modal before moving on means the next IN_PROGRESS
                // update opens it with progress at zero and an empty status.
                this.NextConnection();
            }
        }

        public void ResetModal()
        {
            this._viewModel.Progress = 0;
            this._viewModel.Status = "";
        }

        /// <summary>
        /// The arguments are ignored; the credentials always come from the preconfigured
        /// connection.
        /// </summary>
        public CredentialsResponseModel GetCredentials(string userName, bool passwordIsCached, string targetDisplayName)
        {
            return this._configConnection.GetConnectionCredentials();
        }

        public void NextConnection()
        {
            // This service is registered as the current credentials source before the next
            // connection starts, so that any credential request from that connection comes back to
            // GetCredentials.
            this.CredentialsInstsance.SetCurrentConnection(this, false);
            this._configConnection.DoNextConnection();
        }
    }
}
