using DotNetPLog;
using DpackCollector.Controllers.Modals.ConnectViaConfigControllers;
using DpackCollector.Helper;
using DpackCollector.Models.Commands;
using DpackCollector.Models.DataModels;
using DpackCollector.Models.ViewModels.Modals.Generic;
using DpackCollector.Utility.Enums;
using DpackCollector.Utility.Settings;

namespace DpackCollector.Services.Modals.ConnectViaConfigServices
{
    /// <summary>
    /// Shows progress while the targets listed in the preconfigured connection are connected one
    /// after another, and supplies their credentials.
    /// </summary>
    public class TargetFromConfigConnectionService : Controllers.Modals.Base.ConnectionServiceBase<TargetFromConfigConnectionController, GenericLoadingViewModel>, ICredentialsProvider
    {
        private PreConfigConnection _configConnection;
        private CredentialsHelper CredentialsInstsance => SingeltonBase<CredentialsHelper>.Instance;

        public TargetFromConfigConnectionService(TargetFromConfigConnectionController controller) : base(controller)
        {
            _configConnection = new PreConfigConnection();
        }

        public GenericLoadingViewModel GetViewModel()
        {
            GenericLoadingViewModel viewModel = new GenericLoadingViewModel()
            {
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel)
            };

            viewModel.CancelButtonAction = new RelayCommand(x => Cancel());
            _viewModel = viewModel;
            return viewModel;
        }

        /// <summary>
        /// The current target is cancelled first, then the next one in the sequence is started, so
        /// Cancel skips a single target rather than the whole run.
        /// </summary>
        private void Cancel()
        {
            _targetManager.CancelTargetConnection(_target);
            // HideModal instead of CloseModal, because the dialog does not need to be reopened.
            _controller.HideModal();
            NextConnection();
        }

        /// <summary>
        /// A null target is ignored. Otherwise it becomes the current target, which Cancel acts on.
        /// </summary>
        public override void UpdateConnectionStatus(Target target, ConnectionStatusType connectionStatusType)
        {
            if(target == null)
            {
                return;
            }

            _target = target;
            // IN_PROGRESS opens the dialog for each target, so the modal is hidden, not closed,
            // between targets.
            if (connectionStatusType == ConnectionStatusType.IN_PROGRESS)
            {
                _viewModel.ConnectingText = string.Format(Strings.GetString(Strings.StringIndex.TARGET_CONNECTING), target.Name);
                _controller.OpenModal();
            }
            else if (connectionStatusType == ConnectionStatusType.FAILED)
            {
                // for when auto-connect is aborted because of an error on one target
                _controller.HideModal();
                ResetModal();
            }
            else if(connectionStatusType == ConnectionStatusType.SUCCESS)
            {
                _controller.HideModal();
                ResetModal();
                NextConnection();
            }
        }

        /// <summary>
        /// Clears the progress and status so that the next target starts from zero.
        /// </summary>
        public void ResetModal()
        {
            _viewModel.Progress = 0;
            _viewModel.Status = "";
        }

        /// <summary>
        /// Retries the connection with a potentially different credential
        /// </summary>
        public override void RetryConnection()
        {
            _configConnection.RetryConnection();
        }

        /// <summary>
        /// Gets the credentials.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="passwordIsCached">if set to <c>true</c> [password is cached].</param>
        /// <param name="targetDisplayName">Display name of the target.</param>
        /// <returns></returns>
        public CredentialsResponseModel GetCredentials(string userName, bool passwordIsCached, string targetDisplayName)
        {
            return _configConnection.GetConnectionCredentials();
        }

        /// <summary>
        /// Inits the next connection.
        /// </summary>
        public void NextConnection()
        {
            // set current credentialsprovider
            // ValidateConnection is not used in this place because it will overwrite the current Nextconnection order
            CredentialsInstsance.SetCurrentConnection(this);

            // This provider must be registered before the next connection starts, so its
            // credential requests reach GetCredentials.
            _configConnection.DoNextConnection();
        }
    }
}
