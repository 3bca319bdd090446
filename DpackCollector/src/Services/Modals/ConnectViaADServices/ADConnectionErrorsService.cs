/*
 * Lists the servers from an Active Directory scan whose connection was attempted and failed, lets
 * the user retry each one over WMI, and updates the rows from connection callbacks. GetViewModel
 * builds and stores the view model, and RefreshDataContext rebuilds its notes and rows from newer
 * scan results. SetServersAndNotes keeps the latest non-empty scan results in _scanResults, and
 * RetryServer reads them to reset one server's flags before adding it again as a target. Status
 * and error callbacks find a row by the target's name, ignoring case, and ignore targets that
 * match no row. OK hands control back to the step controller.
 */
using DotNetPLog;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controllers.Modals.ConnectViaADControllers;
using DpackCollector.Controls.Modals.ConnectViaADModals;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Models.ViewModels.Modals.ConnectViaADViewModels;
using DpackCollector.Utility.Enums;
using System.Collections.ObjectModel;
using System.Linq;

namespace DpackCollector.Services.Modals.ConnectViaADServices
{
    public class ADConnectionErrorsService : ConnectionServiceBase<ADConnectionErrorsController, ADConnectionErrorsViewModel>
    {
        private SelectServersStepController _stepController;
        /// <summary>
        /// Last scan results that had at least one server; results that are null or empty do not
        /// replace them.
        /// </summary>
        private ActiveDirectoryScanResults _scanResults;
        /// <summary>
        /// The modal view, disabled while a retry runs.
        /// </summary>
        private ADConnectionErrorsModal _modal;

        public ADConnectionErrorsService(ADConnectionErrorsController controller, SelectServersStepController stepController, ADConnectionErrorsModal modal) : base(controller)
        {
            _stepController = stepController;
            _modal = modal;
        }

        public ADConnectionErrorsViewModel GetViewModel(ActiveDirectoryScanResults scanResults)
        {
            ADConnectionErrorsViewModel viewModel = new ADConnectionErrorsViewModel
            {
                Title = Strings.GetString(Strings.StringIndex.ADConnectionErrorsViewModel_Title),
                ServerColumnHeader = Strings.GetString(Strings.StringIndex.ADConnectionErrorsViewModel_ServerColumnHeader),
                ProgressColumnHeader = Strings.GetString(Strings.StringIndex.ADConnectionErrorsViewModel_ProgressColumnHeader),
                StatusColumnHeader = Strings.GetString(Strings.StringIndex.ADConnectionErrorsViewModel_StatusColumnHeader),
                OkButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_OK),
                Servers = new ObservableCollection<ActiveDirectoryScanResultConnectionViewModel>()
            };

            SetServersAndNotes(viewModel, scanResults);

            // Retry is allowed when CanRetryExecute approves the row, and running it calls
            // RetryServer for that row.
            viewModel.Retry = new RelayCommand<ActiveDirectoryScanResultConnectionViewModel>(server =>
            {
                return CanRetryExecute(server, viewModel);
            }, server =>
            {
                RetryServer(server);                
            });

            viewModel.OK = new RelayCommand(x =>
            {
                _stepController.CompleteADFailedConnectionRetryProcess();                
            });

            _viewModel = viewModel;

            return viewModel;
        }

        //The target should always have a name at this point
        public override void UpdateConnectionStatus(Target target, ConnectionStatusType connectionStatusType)
        {
            if (target == null)
            {
                return;
            }

            // Rows are matched by name, so a target whose name matches no listed failed server is
            // ignored.
            ActiveDirectoryScanResultConnectionViewModel server = GetServer(target.Name);

            if (server == null)
            {
                return;
            }

            // The row keeps the latest target object reported for it.
            server.Target = target;
            server.ConnectionStatusType = connectionStatusType;

            // Only SUCCESS and SKIPPED get fixed status text; other states keep the text set by
            // progress updates or by SetConnectionError.
            switch (connectionStatusType)
            {
                case ConnectionStatusType.SUCCESS:
                    server.Status = Strings.GetString(Strings.StringIndex.ConnectionStatusType_SUCCESS);
                    break;

                case ConnectionStatusType.SKIPPED:
                    server.Status = Strings.GetString(Strings.StringIndex.ConnectionStatusType_SKIPPED);
                    break;

                default:
                    break;
            }

            // A retry that has ended gives the modal, disabled by RetryServer, back to the user.
            if (connectionStatusType != ConnectionStatusType.IN_PROGRESS)
            {
                _controller.EnableModal();
            }
        }

        public override void UpdateConnectionStatus(Target target, string displayStatus, int progressPercent)
        {
            if (target == null)
            {
                return;
            }

            ActiveDirectoryScanResultConnectionViewModel server = GetServer(target.Name);

            if (server == null)
            {
                return;
            }

            // Progress callbacks overwrite the row's status text and percent but not its
            // ConnectionStatusType.
            server.Status = displayStatus;
            server.Progress = progressPercent;
        }

        public override void SetConnectionError(Target target, string title, string body)
        {
            if (target == null)
            {
                return;
            }

            ActiveDirectoryScanResultConnectionViewModel server = GetServer(target.Name);

            if (server == null)
            {
                return;
            }

            // The row is marked FAILED and its status shows the error body.
            server.ConnectionStatusType = ConnectionStatusType.FAILED;
            server.Status = body;
        }

        /// <summary>
        /// Requires GetViewModel to have run, since it rebuilds into the stored _viewModel.
        /// </summary>
        public void RefreshDataContext(ActiveDirectoryScanResults scanResults)
        {
            SetServersAndNotes(_viewModel, scanResults);
        }

        private void SetServersAndNotes(ADConnectionErrorsViewModel viewModel, ActiveDirectoryScanResults scanResults)
        {
            // Example: with 5 servers, of which 3 were attempted and 2 of those failed, the notes
            // format gets 2 as argument {0} and 3 as argument {1}.
            int failedServers = 0;
            int attemptedServers = 0;

            // With null or empty results both counts stay 0, and the earlier _scanResults are
            // kept.
            if (scanResults != null && scanResults.Servers != null && scanResults.Servers.Length > 0)
            {
                _scanResults = scanResults;
                failedServers = scanResults.Servers.Count(x => x.WasConnectionAttempted && x.DidConnectionFail);
                attemptedServers = scanResults.Servers.Count(x => x.WasConnectionAttempted);
            }

            string message = Strings.GetString(Strings.StringIndex.ADConnectionErrorsViewModel_Notes);
            viewModel.Notes = string.Format(message, failedServers, attemptedServers);

            // Null results still update the notes but leave the rows as they were; an empty array
            // gets past this check and leaves the rows unchanged because the filter finds nothing.
            if (scanResults == null || scanResults.Servers == null)
            {
                return;
            }

            // The query is lazy, so each Count() or enumeration below walks the servers again.
            var servers = scanResults.Servers.Where(x => x.WasConnectionAttempted && x.DidConnectionFail);

            if (servers != null && servers.Count() > 0)
            {
                // Rows are ordered by server name.
                var servervms = servers.OrderBy(x => x.Name).Select(x => new ActiveDirectoryScanResultConnectionViewModel(x));

                if (servervms != null && servervms.Count() > 0)
                {
                    var failedServervms = servervms.Where(x => x.ServerDescription.WasConnectionAttempted && x.ServerDescription.DidConnectionFail);

                    foreach (ActiveDirectoryScanResultConnectionViewModel server in failedServervms)
                    {
                        server.ConnectionStatusType = ConnectionStatusType.FAILED;
                    }
                    // The whole collection is replaced, so earlier rows and their status and
                    // progress are dropped.
                    viewModel.Servers = new ObservableCollection<ActiveDirectoryScanResultConnectionViewModel>(servervms);
                }
            }
        }

        private bool CanRetryExecute(ActiveDirectoryScanResultConnectionViewModel server, ADConnectionErrorsViewModel viewModel)
        {
            // A row still at PENDING can be retried only while no other row is IN_PROGRESS; rows
            // in any other state can always be retried.
            if (server.ConnectionStatusType == ConnectionStatusType.PENDING)
            {
                return (viewModel.Servers.FirstOrDefault(x => x.ConnectionStatusType == ConnectionStatusType.IN_PROGRESS) == null);
            }
            return true;
        }

        private void RetryServer(ActiveDirectoryScanResultConnectionViewModel server)
        {
            // With no stored scan results there is nothing to retry, and the modal stays enabled.
            if (_scanResults == null || _scanResults.Servers == null || _scanResults.Servers.Length < 1)
            {
                return;
            }

            // The server is looked up by Index rather than by name.
            ServerDescriptionFromActiveDirectory retryServer = _scanResults.Servers.FirstOrDefault(x => x.Index == server.ServerDescription.Index);

            if (retryServer == null)
            {
                return;
            }

            // Clearing the attempted and failed flags means a later SetServersAndNotes leaves this
            // server out of the failed list unless it fails again.
            retryServer.TryToAutoConnectThisServer = true;
            retryServer.WasConnectionAttempted = false;
            retryServer.DidConnectionFail = false;

            // Disable the modal
            _modal.IsEnabled = false;

            // Retry the server connection
            _targetManager.AddRemoteTarget(retryServer.Name, TargetProtocol.PLOG_ADD_TARGET_WMI, RemoteTargetOptions.NO_FLAGS);
        }

        private ActiveDirectoryScanResultConnectionViewModel GetServer(string name)
        {
            return _viewModel.Servers.FirstOrDefault(x => x.ServerName.Equals(name, System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
