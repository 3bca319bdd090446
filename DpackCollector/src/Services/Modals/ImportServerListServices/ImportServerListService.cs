/*
 * Builds the view model for the import-server-list dialog, then connects the chosen servers one at
 * a time. A file picked in the open-file dialog is read line by line, and the text before the
 * first comma on each line becomes a server name. Toggle commands keep each row's Windows/Linux
 * flags and the select-all flags in step. OK copies the selected rows into ValidResults, Windows
 * rows first, and starts the first connection. Each final status reported to
 * UpdateConnectionStatus then removes or retries the head entry and starts the next one, while
 * progress is forwarded to a ConnectToServerListController. GetViewModel must run before any
 * connection update, because those updates read the stored _viewModel.
 */
using DotNetPLog;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controllers.ImportServerListControllers;
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controllers.Modals.ConnectToRemoteServerControllers;
using DpackCollector.Controllers.Modals.Interfaces;
using DpackCollector.Helper;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Entites.ImportServerListViewModels;
using DpackCollector.Models.ViewModels.Modals.ImportServerListViewModels;
using DpackCollector.Utility.Enums;
using DpackCollector.Utility.Helper;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using static DotNetPLog.Strings;

namespace DpackCollector.Services.Modals.ImportServerListServices
{
    public sealed class ImportServerListService : ConnectionServiceBase<ImportServerListController, ImportServerListViewModel>, IConnectionControllerModal
    {
        /// <summary>
        /// OK sets this controller's CurrentProtocol to WMI before the first connection starts.
        /// </summary>
        private SelectServersStepController _serverStepController;
        private ConnectionHelper ConnectionInstance => ConnectionHelper.Instance;
        private CredentialsHelper CredentialsInstsance => CredentialsHelper.Instance;
        /// <summary>
        /// Replaced with a new instance before each target connects, so status and error updates
        /// reach a dialog that belongs to the current server only.
        /// </summary>
        private ConnectToServerListController _connectionModal = new ConnectToServerListController();
        /// <summary>
        /// Holds the protocol of the previous target, so a switch between Windows and Linux entries
        /// can be detected.
        /// </summary>
        private TargetProtocol _lastProtocol;
        /// <summary>
        /// Set by SetConnectionError and cleared on every final status; together with the
        /// credential settings, it decides whether the head entry is retried.
        /// </summary>
        private bool _failed;

        public ImportServerListService(ImportServerListController controller, SelectServersStepController serverStepController) : base(controller)
        {
            _serverStepController = serverStepController;
        }

        public ImportServerListViewModel GetViewModel()
        {
            var viewModel = new ImportServerListViewModel
            {
                Title = GetString(StringIndex.ImportServerListViewModel_Title),
                Notes = GetString(StringIndex.ImportServerListViewModel_ImportServerListLabel),
                FileButtonText = GetString(StringIndex.ImportServerListViewModel_FileButtonText),
                FilePathText = null,
                ServerNameColumnHeader = GetString(StringIndex.ImportServerListViewModel_ServerNameColumnHeader),
                WindowsColumnHeader = GetString(StringIndex.ImportServerListViewModel_WindowsColumnHeader),
                LinuxColumnHeader = GetString(StringIndex.ImportServerListViewModel_LinuxColumnHeader),
                CancelButtonText = GetString(StringIndex.GenericButtonText_Cancel),
            };

            //Event handlers
            viewModel.ToggleResultIsSelected = new RelayCommand<ImportServerListResultsViewModel>((m) =>
            {
                EvaluateSingleToggle(m, viewModel);
            });

            //Event handlers
            viewModel.ToggleOsSelected = new RelayCommand((x) =>
            {
                EvaluateAllOneOperatingSystem(viewModel);
            });

            //Event handlers
            viewModel.ToggleAllResultsSelected = new RelayCommand((x) =>
            {
                EvaluateToggleAllResults(viewModel);
            });

            viewModel.OK = new RelayCommand((x) =>
            {
                // OK is enabled only when at least one row is selected and every selected row has
                // an OS chosen; for example, selected rows [Windows, neither] leave it disabled.
                return viewModel.Results.FirstOrDefault(y => y.IsSelected) != null
                && !viewModel.Results.Any(a => a.IsSelected && !a.Linux && !a.Windows);
            },
            (x) =>
            {
                ReturnSelectedResultsToStepController(viewModel);
            });

            viewModel.OpenFile = new RelayCommand((x) =>
            {
                SelectServerList(viewModel);
            });

            viewModel.Cancel = new RelayCommand((x) =>
            {
                CancelAddRemote();
            });

            viewModel.SelectAllWindows = new RelayCommand((x) =>
            {
                SelectAll(viewModel, true);
            });

            viewModel.SelectAllLinux = new RelayCommand((x) =>
            {
                SelectAll(viewModel, false);
            });
            // Stored because UpdateConnectionStatus and ConnectToNextTarget take no view model
            // argument but need ValidResults.
            _viewModel = viewModel;

            return viewModel;
        }

        public override void UpdateConnectionStatus(Target target, ConnectionStatusType status)
        {
            if (status == ConnectionStatusType.IN_PROGRESS)
            {
                // This opens the modal of the controller that ConnectToNextTarget has just created
                // for this target.
                OpenModal();
            }

            _connectionModal.UpdateConnectionStatus(target, status);
            if (status == ConnectionStatusType.SUCCESS || status == ConnectionStatusType.CANCELLED || status == ConnectionStatusType.FAILED)
            {
                // When a retry with previous credentials failed and errors are not ignored, the
                // head entry stays queued and is tried again with fresh credentials; the failure
                // flag is cleared either way, so a second failure, or the next target, moves on.
                if (!CredentialsInstsance.UsePreviousCredentials || !_failed || ConnectionInstance.IgnoreErrors)
                {
                    _viewModel.ValidResults.RemoveAt(0);
                    _failed = false;
                }
                else
                {
                    CredentialsInstsance.UsePreviousCredentials = false;
                    _failed = false;
                }

                // In the retry branch the head entry was not removed, so this reconnects the same
                // server, now without previous credentials.
                ConnectToNextTarget();
            }
        }

        public override void UpdateConnectionStatus(Target target, string display, int progress)
        {
            _connectionModal.UpdateConnectionStatus(target, display, progress);
        }

        public override void UpdateConnectionStatus(string targetDisplayName, ConnectionStatusType connectionStatusType)
        {
            _connectionModal.UpdateConnectionStatus(targetDisplayName, connectionStatusType);
        }

        public override void SetConnectionError(Target target, string title, string body)
        {
            // Records the failure so the final status that follows can choose between a retry and
            // moving on.
            _failed = true;
            _connectionModal.SetConnectionError(target, title, body);
        }

        public void OpenModal()
        {
            _connectionModal.OpenModal();
        }

        public void ShowDialogModal()
        {
            _connectionModal.ShowDialogModal();
        }

        public void HideModal()
        {
            _connectionModal.HideModal();
        }

        public void CloseModal()
        {
            _connectionModal.CloseModal();
        }

        /// <summary>
        /// Treats ValidResults as a queue: it reads the head without removing it, and
        /// UpdateConnectionStatus removes it once a final status arrives. When the queue is empty,
        /// it turns cluster-node auto-connect back on, which OK turned off, and clears
        /// IgnoreErrors.
        /// </summary>
        private void ConnectToNextTarget()
        {
            if (_viewModel.ValidResults.Count > 0)
            {
                var target = _viewModel.ValidResults.FirstOrDefault();
                TargetProtocol protocol;

                // Windows rows connect over WMI and all other rows over SSH; ValidResults holds
                // only rows with Windows or Linux set.
                if (target.Windows) { protocol = TargetProtocol.PLOG_ADD_TARGET_WMI; }
                else { protocol = TargetProtocol.PLOG_ADD_TARGET_SSH; }

                // The first target sets the protocol; each later switch between Windows and Linux
                // resets IgnoreErrors once, so an ignore chosen for one credential type does not
                // carry over to the other.
                if (_lastProtocol == TargetProtocol.NONE)
                {
                    _lastProtocol = protocol;
                }
                else if (_lastProtocol != protocol)
                {
                    _lastProtocol = protocol;
                    ConnectionInstance.IgnoreErrors = false;
                }

                CredentialsInstsance.SetCurrentConnection(protocol == TargetProtocol.PLOG_ADD_TARGET_WMI ? CredentialTypes.WindowsModal : CredentialTypes.LinuxModal);
                ConnectionInstance.SetCurrentTarget(target.ServerName);
                _connectionModal = new ConnectToServerListController();
                _targetManager.AddRemoteTarget(target.ServerName, protocol);
                return;
            }

            _targetManager.SetAutoConnectWindowsClusterNodes(true);
            ConnectionInstance.IgnoreErrors = false;
        }

        /// <summary>
        /// Acts on selected rows only: true makes each one Windows-only, false makes each one
        /// Linux-only, so the two flags always end up opposite.
        /// </summary>
        private void SelectAll(ImportServerListViewModel viewModel, bool isWindows)
        {
            var selectedResults = viewModel.Results.Where(w => w.IsSelected);
            foreach (var result in selectedResults)
            {
                result.Windows = isWindows;
                result.Linux = !isWindows;
            }
        }

        private void SelectServerList(ImportServerListViewModel thisViewModel)
        {
            // If several paths come back, the loop below leaves FilePathText set to the last one.
            // An empty or null result clears Results.
            var files = UtilityHelper.OpenFileDialog(false, null, "*");
            if (files != null && files.Count() > 0)
            {
                foreach (var f in files)
                {
                    thisViewModel.FilePathText = f;
                }

                thisViewModel.Results = ParseServerListFile(thisViewModel);
            }
            else
            {
                thisViewModel.Results = null;
            }
        }

        private static ObservableCollection<ImportServerListResultsViewModel> ParseServerListFile(ImportServerListViewModel thisViewModel)
        {
            var importServerListResults = new ObservableCollection<ImportServerListResultsViewModel>();

            using (var reader = new System.IO.StreamReader(thisViewModel.FilePathText))
            {
                var lineNum = 1;
                while (reader.Peek() >= 0)
                {
                    var line = reader.ReadLine();
                    var serverList = line.Split(',');
                    var result = new ImportServerListResultsViewModel();
                    result.ServerName = serverList[0];
                    result.RadioGroupName = lineNum.ToString();
                    importServerListResults.Add(result);

                    lineNum++;
                }
            }

            return importServerListResults;
        }

        /// <summary>
        /// Deselecting a row clears both OS flags and AllServersSelected. Selecting a row sets
        /// Linux when AllLinuxSelected is on and Windows otherwise. EvaluateAllSelect is false when
        /// called from the toggle-all loop, so that loop's value of AllServersSelected is not
        /// recomputed for each row.
        /// </summary>
        private void EvaluateSingleToggle(ImportServerListResultsViewModel result, ImportServerListViewModel viewModel, bool EvaluateAllSelect = true)
        {
            if (!result.IsSelected)
            {
                viewModel.AllServersSelected = false;
                result.Windows = false;
                result.Linux = false;
            }
            else
            {
                if (viewModel.AllLinuxSelected)
                {
                    result.Windows = false;
                    result.Linux = true;
                }
                else
                {
                    result.Windows = true;
                    result.Linux = false;
                }

                if (EvaluateAllSelect)
                {
                    // This is true only when no row remains unselected.
                    viewModel.AllServersSelected = (viewModel.Results.FirstOrDefault(x => x.IsSelected == false) == null);
                }
            }

            // Runs on both branches, so the OS summary flags always reflect this row's new state.
            EvaluateAllOneOperatingSystem(viewModel);
        }

        /// <summary>
        /// Sets AllWindowsSelected when every selected row is Windows, otherwise AllLinuxSelected
        /// when every selected row is Linux, otherwise clears both; both are also cleared when
        /// nothing is selected. For example, selected rows [W, W] give AllWindows, and [W, L] give
        /// neither.
        /// </summary>
        private void EvaluateAllOneOperatingSystem(ImportServerListViewModel viewModel)
        {
            var selectedResult = viewModel.Results.Where(w => w.IsSelected).FirstOrDefault();
            if (selectedResult != null)
            {
                if (viewModel.Results.Where(w => w.Windows == false && w.IsSelected).Count() == 0)
                {
                    viewModel.AllWindowsSelected = true;
                    viewModel.AllLinuxSelected = false;
                    return;
                }

                if (viewModel.Results.Where(w => w.Linux == false && w.IsSelected).Count() == 0)
                {
                    viewModel.AllWindowsSelected = false;
                    viewModel.AllLinuxSelected = true;
                    return;
                }
            }

            viewModel.AllWindowsSelected = false;
            viewModel.AllLinuxSelected = false;
        }

        /// <summary>
        /// Copies AllServersSelected onto every row, then reapplies the single-row rules so each
        /// row's OS flags match its new selection state.
        /// </summary>
        private void EvaluateToggleAllResults(ImportServerListViewModel viewModel)
        {
            foreach (var result in viewModel.Results)
            {
                result.IsSelected = viewModel.AllServersSelected;

                EvaluateSingleToggle(result, viewModel, false);
            }
        }

        private void ReturnSelectedResultsToStepController(ImportServerListViewModel viewModel)
        {
            // Cluster-node auto-connect stays off while the queue is processed, and
            // ConnectToNextTarget turns it back on when the queue drains.
            _targetManager.SetAutoConnectWindowsClusterNodes(false);

            //order by windows first
            viewModel.ValidResults = viewModel.Results.Where(w => w.IsSelected && (w.Windows || w.Linux)).OrderByDescending(o => o.Windows).ToList();

            _serverStepController.CurrentProtocol = TargetProtocol.PLOG_ADD_TARGET_WMI;

            ConnectToNextTarget();
            // The import dialog closes only after the first connection has been requested.
            _controller.CloseModal();
        }

        private void CancelAddRemote()
        {
            _controller.CloseModal();
        }
    }
}
