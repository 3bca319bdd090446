/*
 * Builds the warning step shown before connecting to a target: NetApp gets insecure-SSH header and
 * paragraphs, every other type a blank model, and all get Continue, Cancel and Back texts and
 * commands. Continue sets a ServerConnectionProvider as the current connection, lets the
 * controller connect, then adds the current target through _targetManager with an SSH option.
 */
using DotNetPLog;
using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Helper;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Services.Collectors
{
    public class WarningService : BaseModalService
    {
        private WarningController _controller;

        public WarningService(WarningController controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// This function builds and stores the view model
        /// </summary>
        /// <param name="type">this is the current target collection type</param>
        /// <returns></returns>
        public WarningViewModel GetViewModel(CollectionType type)
        {
            // Types other than NetApp get a model with no warning texts.
            WarningViewModel viewModel;
            switch(type)
            {
                case CollectionType.NetApp:
                    viewModel = GetNetAppViewModel();
                    break;
                default:
                    viewModel = new WarningViewModel();
                    break;
            }
            viewModel.ContinueText = Strings.GetString(Strings.StringIndex.GenericButtonText_Continue);
            viewModel.CancelText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel);
            viewModel.BackText = Strings.GetString(Strings.StringIndex.GenericButtonText_Back);
            // Each command takes only an action, with no enable condition.
            viewModel.ContinueAction = new RelayCommand(x => ConnectToTarget());
            viewModel.CancelAction = new RelayCommand(x => AppRunner.ResetCollectorProcess());
            viewModel.BackAction = new RelayCommand(x => _controller.GoBack());
            return viewModel; 
        }
        private void ConnectToTarget()
        {
            // Order matters: the provider is set before the controller connects, and the target
            // name is read from ConnectionHelper afterwards, so CurrentTarget must be set by then.
            ConnectionHelper.Instance.SetCurrentConnection(new ServerConnectionProvider(_controller));
            _controller.ConnectToTarget();
            // The same NetApp target is added again, now with the USE_LEGACY_SSH_ALGORITHMS option.
            _targetManager.AddRemoteTarget(
                    ConnectionHelper.Instance.CurrentTarget.Name,
                    TargetProtocol.PLOG_TARGET_NETAPP,
                    RemoteTargetOptions.USE_LEGACY_SSH_ALGORITHMS);
        }

        private WarningViewModel GetNetAppViewModel()
        {
            return new WarningViewModel()
            {
                WarningIconText = Strings.GetString(Strings.StringIndex.Warning_InsecureSSH_HeaderText),
                ParagraphOne = Strings.GetString(Strings.StringIndex.Warning_InsecureSSH_ParagraphOne),
                ParagraphTwo = Strings.GetString(Strings.StringIndex.Warning_InsecureSSH_ParagraphTwo)
            };
        }
    }
}
