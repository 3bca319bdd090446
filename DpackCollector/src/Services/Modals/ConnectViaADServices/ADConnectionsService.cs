/*
 * Tracks the progress of automatic connections to servers found by an Active Directory scan and
 * shows it in a modal. GetViewModel creates rows only for servers marked for auto-connect and
 * stores the view model in _viewModel, which every update method reads, so it must run before any
 * status arrives. Status updates find their row by case-insensitive server name and return early
 * for unknown rows. After a status change, AutoConnectComplete is recomputed as true once no row
 * is PENDING or IN_PROGRESS. Skipping a row cancels its connection through _targetManager.
 * Continue clears the shared IgnoreErrors setting and hands control back to the select-servers
 * controller.
 */
using DotNetPLog;

using DpackCollector.Controllers.Collectors;
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controllers.Modals.ConnectViaADControllers;

using DpackCollector.Helper;

using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Models.ViewModels.Modals.ConnectViaADViewModels;

using DpackCollector.Utility.Enums;

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace DpackCollector.Services.Modals.ConnectViaADServices
{
		public class ADConnectionsService : ConnectionServiceBase<ADConnectionsController, ADConnectionsViewModel>
	{
        SelectServersStepController _selectServersController;

        /// <summary>
        /// Shared singleton whose IgnoreErrors setting decides whether a failed server is skipped
        /// or left marked as failed.
        /// </summary>
        ConnectionHelper ConnectionInstance => SingeltonBase<ConnectionHelper>.Instance;
        ConnectionStatusType[] _cancellableStatusTypes = ConnectionStatusTypeHelper.GetCancellableStatusTypes();

        public ADConnectionsService(ADConnectionsController controller, SelectServersStepController selectServersController) : base(controller)
        {
            _selectServersController = selectServersController;
        }

        public ADConnectionsViewModel GetViewModel(ActiveDirectoryScanResults scanResults)
        {
            ADConnectionsViewModel viewModel = new ADConnectionsViewModel()
            {
                Title = Strings.GetString(Strings.StringIndex.ADConnectionsViewModel_Title),
                ServerColumnHeader = Strings.GetString(Strings.StringIndex.ADConnectionsViewModel_ServerColumnHeader),
                ProgressColumnHeader = Strings.GetString(Strings.StringIndex.ADConnectionsViewModel_ProgressColumnHeader),
                StatusColumnHeader = Strings.GetString(Strings.StringIndex.ADConnectionsViewModel_StatusColumnHeader),
                SkipServerColumnHeader = Strings.GetString(Strings.StringIndex.ADConnectionsViewModel_SkipServerColumnnHeader),
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel),
                ContinueButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Continue)
            };

            if (scanResults == null || scanResults.Servers == null || scanResults.Servers.Length < 0)
            {
                viewModel.Servers = new ObservableCollection<ActiveDirectoryScanResultConnectionViewModel>();
            }

            else
            {
                // Servers not marked for auto-connect get no row, so later updates for them find
                // nothing and return.
                var serverConnections = from x in scanResults.Servers where x.TryToAutoConnectThisServer == true select new ActiveDirectoryScanResultConnectionViewModel(x);              
                viewModel.Servers = new ObservableCollection<ActiveDirectoryScanResultConnectionViewModel>(serverConnections);
            }

            viewModel.Skip = new RelayCommand<ActiveDirectoryScanResultConnectionViewModel>((serverConnection) =>
            {
                SkipTarget(serverConnection);
            });

            viewModel.Continue = new RelayCommand((x) =>
            {
                Continue();
            });
            
            // Kept for the update methods, which all look up rows in this collection.
            _viewModel = viewModel;

            return viewModel;
        }
        
        public override void UpdateConnectionStatus(Target target, ConnectionStatusType connectionStatusType)
        {
            // A null target falls back to _target, the target that SkipTarget last recorded.
            if (target == null && _target == null) return;
            if(target == null) target = _target;

            ActiveDirectoryScanResultConnectionViewModel connectionInfo = GetServer(target.Name);
            if (connectionInfo == null) return;
            // Once a row is skipped, status updates through this overload no longer change it.
            if (connectionInfo.ConnectionStatusType == ConnectionStatusType.SKIPPED) return;

            // Stores the target on the row so a later skip can cancel that connection.
            connectionInfo.Target = target;

            // With IgnoreErrors set, an incoming FAILED, or any update to a row already FAILED,
            // skips the row. Without it, an incoming FAILED marks the row FAILED. Every other case
            // copies the incoming status.
            if (connectionStatusType == ConnectionStatusType.FAILED || (connectionInfo.ConnectionStatusType == ConnectionStatusType.FAILED && ConnectionInstance.IgnoreErrors))
            {
                if(ConnectionInstance.IgnoreErrors)
                {
                    SkipTarget(connectionInfo);
                }
                else
                {
                    connectionInfo.ConnectionStatusType = ConnectionStatusType.FAILED;
                }
            }
            else
            {
                connectionInfo.ConnectionStatusType = connectionStatusType;
            }
            
            // Example: with rows SKIPPED, SUCCEEDED and IN_PROGRESS, the flag stays false until
            // the last row leaves IN_PROGRESS.
            var unfinishedProcesses = _viewModel.Servers.FirstOrDefault(x => x.ConnectionStatusType == ConnectionStatusType.PENDING || x.ConnectionStatusType == ConnectionStatusType.IN_PROGRESS);
            _viewModel.AutoConnectComplete = unfinishedProcesses == null;
        }

        /// <summary>
        /// This overload, unlike the Target one, does not check for SKIPPED and does not store a
        /// target, so it overwrites any current status.
        /// </summary>
        public override void UpdateConnectionStatus(string targetDisplayName, ConnectionStatusType connectionStatusType)
        {
            if (string.IsNullOrEmpty(targetDisplayName)) return;

            ActiveDirectoryScanResultConnectionViewModel connectionInfo = GetServer(targetDisplayName);
            if (connectionInfo == null) return;  

            connectionInfo.ConnectionStatusType = connectionStatusType;

            var unfinishedProcesses = _viewModel.Servers.FirstOrDefault(x => x.ConnectionStatusType == ConnectionStatusType.PENDING || x.ConnectionStatusType == ConnectionStatusType.IN_PROGRESS);
            _viewModel.AutoConnectComplete = unfinishedProcesses == null;
        }

        /// <summary>
        /// Changes only the displayed text and percentage; the status type and the completion flag
        /// are left as they are.
        /// </summary>
        public override void UpdateConnectionStatus(Target target, string displayStatus, int progressPercent)
        {
            if (target == null) return;

            ActiveDirectoryScanResultConnectionViewModel connectionInfo = GetServer(target.Name);
            if (connectionInfo == null) return;
            if (connectionInfo.ConnectionStatusType == ConnectionStatusType.SKIPPED) return;

            connectionInfo.Status = displayStatus;
            connectionInfo.Progress = progressPercent;            
        }        

        /// <summary>
        /// The body text replaces the row's status text, and the title is not shown.
        /// </summary>
        public override void SetConnectionError(Target target, string title, string body)
        {
            if (target == null) return;

            ActiveDirectoryScanResultConnectionViewModel connectionInfo = GetServer(target.Name);
            if (connectionInfo == null) return;

            connectionInfo.ConnectionStatusType = ConnectionStatusType.FAILED;
            connectionInfo.Status = body;
        }

        /// <summary>
        /// Resets the shared IgnoreErrors setting before returning control.
        /// </summary>
        void Continue()
        {
            ConnectionInstance.IgnoreErrors = false;
            _selectServersController.CompleteADAutoConnectProcess();
        }

        /// <summary>
        /// Returns the first row whose name matches, ignoring case, or null when none matches.
        /// </summary>
        ActiveDirectoryScanResultConnectionViewModel GetServer(string name)
        {
            return _viewModel.Servers.FirstOrDefault(x => x.ServerName.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Marking the row SKIPPED makes later Target-based status and progress updates for it
        /// return early.
        /// </summary>
        void SkipTarget(ActiveDirectoryScanResultConnectionViewModel serverConnection)
        {
            _target = serverConnection.Target;
            serverConnection.ConnectionStatusType = ConnectionStatusType.SKIPPED;
            _targetManager.CancelTargetConnection(serverConnection.Target);

            var unfinishedProcesses = _viewModel.Servers.FirstOrDefault(x => x.ConnectionStatusType == ConnectionStatusType.PENDING || x.ConnectionStatusType == ConnectionStatusType.IN_PROGRESS);
            _viewModel.AutoConnectComplete = unfinishedProcesses == null;
        }
    }
}
