/*
 * Runs the server-selection step. Each Initialize method builds one connection controller, makes
 * it the current connection type, opens its modal or starts its next connection, and registers
 * this controller with ConnectionHelper. The target status callbacks forward to whichever
 * controller is current, so one of those Initialize methods must run first. The Active Directory
 * path runs in order: scan configuration, then search results built from the stored scan results,
 * then automatic connection, then completion, which opens a retry modal when any attempted server
 * failed. Discovered disks come back through AddDisks and are copied into the view model again
 * when the step is reactivated.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Collectors;
using DpackCollector.Helper;
using DotNetPLog;
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Models.ViewModels.DiscoveryPhaseSteps;
using DpackCollector.Services.Collectors;
using DpackCollector.Utility.Enums;
using DpackCollector.Controllers.Modals.Interfaces;
using System;
using DpackCollector.Controllers.Modals.ConnectToLocalSystemControllers;
using DpackCollector.Controllers.Modals.ConnectToRemoteServerControllers;
using System.Collections.Generic;
using System.Linq;
using DpackCollector.Controllers.ConnectViaADControllers;
using DpackCollector.Controllers.Modals.ConnectViaADControllers;
using DpackCollector.Controllers.Modals.ConnectViaConfigControllers;
using DpackCollector.Controllers.ImportServerListControllers;
using DpackCollector.Controllers.ErrorControllers;
using DpackCollector.Controllers.Modals.ConnectToVMwareControllers;

namespace DpackCollector.Controllers.Collectors
{
    public class SelectServersStepController : LinkedListBaseController<SelectServersStepControl, SelectServersStepService>, IConnectionProvider
    {
        #region Variables

        /// <summary>
        /// The local-system and AD flows set this to NONE. It is passed to every disk update and
        /// can also be set through CurrentProtocol.
        /// </summary>
        private TargetProtocol? _currentProtocol = null;
        /// <summary>
        /// Holds the latest AD scan results, stored by InitializeADAutoConnectProcess and
        /// UpdateScanResults. DisplayADScanResults, CompleteADAutoConnectProcess and the retry
        /// modal read it, and completion dereferences its Servers, so it must be set before
        /// completion runs.
        /// </summary>
        private ActiveDirectoryScanResults _scanResults = null;

        /// <summary>
        /// This is the controller that receives every target status callback and RetryConnection.
        /// Each SetConnectionType call replaces it, and it stays null until one of the Initialize
        /// methods runs.
        /// </summary>
        private IConnectionControllerModalTemp _currentConnectionType = null;

        /// <summary>
        /// A reference to each flow's controller is kept so that later calls can reach it, such as
        /// RetryRemoteConnection or the AD completion and retry methods.
        /// </summary>
        private LocalSystemConnectionController _localSystemConnectionController = null;
        private RemoteServerConnectionController _remoteServerConnectionController = null;

        private ADScanConfigurationController _adScanConfigurationController = null;
        private ADSearchResultsController _adSearchResultsController = null;
        private ADConnectionsController _adConnectionsController = null;
        private ADConnectionErrorsController _adConnectionErrorsController = null;

        private TargetFromConfigConnectionController _targetFromConfigConnectionController = null;
        private ImportServerListController _importServerListController = null;
        private AutomateController _automateController = null;
        #endregion

        #region Declarations

        /// <summary>
        /// SetStepActive copies these into the view model only when the sequence is non-null and
        /// non-empty.
        /// </summary>
        public IEnumerable<DiskViewModel> Disks { get; set; }
        public IConnectionControllerModalTemp CurrentConnectionType { get { return _currentConnectionType; } }
        public TargetProtocol? CurrentProtocol { get { return _currentProtocol; } set { _currentProtocol = value; } }
        #endregion

        public SelectServersStepController() : base(new SelectServersStepControl())
        {
            _service = new SelectServersStepService(this);

            _panel.DataContext = _service.GetViewModel();
        }

        #region Connections

        /// <summary>
        /// Only the reference is replaced. The previous controller is not closed here.
        /// </summary>
        public void SetConnectionType(IConnectionControllerModalTemp type)
        {
            _currentConnectionType = type;
        }

        /// <summary>
        /// Config-loaded disks go to UpdateDisksFromConfig, which gets no panel or connection type.
        /// Other disks go to UpdateDisks with the current connection's type.
        /// </summary>
        public void AddDisks(Disk[] disks, bool addedViaConfig)
        {
            AppRunner.Invoke(new Action(() =>
            {
                if (addedViaConfig)
                {
                    _service.UpdateDisksFromConfig(disks, _currentProtocol);
                }
                else
                {
                    // With no connection type set, UNKNOWN is passed.
                    _service.UpdateDisks(_panel, disks, _currentProtocol, _currentConnectionType == null ? ConnectionType.UNKNOWN : _currentConnectionType.Type);
                }
            }));
        }

        /// <summary>
        /// A null input gives null rather than calling the service. An empty sequence is passed on
        /// unchanged.
        /// </summary>
        public ServerViewModel[] GetServers(IEnumerable<DiskViewModel> disks)
        {
            if(disks == null)
            {
                return null;
            }

            return _service.GetServers(disks);
        }
        #endregion

        #region Targets

        /// <summary>
        /// This and the target methods below only forward to the current connection controller. If
        /// no connection type has been set, they throw a NullReferenceException.
        /// </summary>
        public void ConnectionToTargetStarted(Target target)
        {
            _currentConnectionType.UpdateConnectionStatus(target, ConnectionStatusType.IN_PROGRESS);
        }

        public void ConnectionToTargetCancelled(Target target)
        {
            _currentConnectionType.UpdateConnectionStatus(target, ConnectionStatusType.CANCELLED);
        }

        /// <summary>
        /// This overload identifies the target by display name, for callers that have no Target
        /// object.
        /// </summary>
        public void ConnectionToTargetCancelled(string targetDisplayName)
        {
            _currentConnectionType.UpdateConnectionStatus(targetDisplayName, ConnectionStatusType.CANCELLED);
        }

        public void ConnectionToTargetComplete(Target target)
        {
            _currentConnectionType.UpdateConnectionStatus(target, ConnectionStatusType.SUCCESS);
        }

        public void ConnectionToTargetFailed(Target target)
        {
            _currentConnectionType.UpdateConnectionStatus(target, ConnectionStatusType.FAILED);
        }

        public void SetTargetCommunicationError(Target target, string title, string body)
        {
            _currentConnectionType.SetConnectionError(target, title, body);
        }

        /// <summary>
        /// The display text and percentage go straight to the current controller. No range check is
        /// made on progressPercent here.
        /// </summary>
        public void UpdateTargetConnectionProgress(Target target, string display, int progressPercent)
        {
            _currentConnectionType.UpdateConnectionStatus(target, display, progressPercent);
        }
        #endregion

        #region Local System Connections

        /// <summary>
        /// The new controller becomes the current connection type before StartConnection. As a
        /// result, any target callback raised during the connection finds a non-null controller.
        /// </summary>
        public void InitializeLocalSystemConnectionProcess()
        {
            AppRunner.Invoke(new Action(() =>
            {
                _currentProtocol = TargetProtocol.NONE;
                _localSystemConnectionController = new LocalSystemConnectionController();

                SetConnectionType(_localSystemConnectionController);

                _localSystemConnectionController.OpenModal();
                _localSystemConnectionController.StartConnection();

                SingeltonBase<ConnectionHelper>.Instance.SetCurrentConnection(this);
            }));
        }
        #endregion

        #region Remote Connections

        /// <summary>
        /// Unlike the local flow, this is not wrapped in AppRunner.Invoke, and it only opens the
        /// modal. The connection is started later by the remote service, which gets this controller
        /// as its parent.
        /// </summary>
        public void InitializeRemoteServerConnectionProcess()
        {
            _remoteServerConnectionController = new RemoteServerConnectionController(this);

            SetConnectionType(_remoteServerConnectionController);

            _remoteServerConnectionController.OpenModal();

            SingeltonBase<ConnectionHelper>.Instance.SetCurrentConnection(this);
        }

        /// <summary>
        /// This does nothing until a remote flow has been initialized. The retry reuses the address
        /// and protocol still held in that modal's view model.
        /// </summary>
        public void RetryRemoteConnection()
        {
            if(_remoteServerConnectionController == null)
            {
                return;
            }

            _remoteServerConnectionController.Retry();
        }
        #endregion

        #region Import Server List Connections
        /// <summary>
        /// The CredentialsHelper connection is reset before this controller is registered with
        /// ConnectionHelper, so credentials from an earlier flow are cleared first.
        /// </summary>
        public void InitializeImportServerList()
        {
            _importServerListController = new ImportServerListController(this);

            SetConnectionType(_importServerListController);

            _importServerListController.OpenModal();

            SingeltonBase<CredentialsHelper>.Instance.ResetConnection();
            SingeltonBase<ConnectionHelper>.Instance.SetCurrentConnection(this);
        }
        #endregion

        #region Server In Config Connections

        /// <summary>
        /// No modal is opened here. NextConnection begins working through the config targets, and
        /// the controller is already current when it does.
        /// </summary>
        public void InitializeServerFromConfigConnectionProcess()
        {
            _targetFromConfigConnectionController = new TargetFromConfigConnectionController();

            SetConnectionType(_targetFromConfigConnectionController);

            _targetFromConfigConnectionController.NextConnection();

            SingeltonBase<ConnectionHelper>.Instance.SetCurrentConnection(this);
        }

        /// <summary>
        /// This follows the same pattern as the config flow, but with an AutomateController.
        /// </summary>
        public void InitializeServerForAutomateProcess()
        {
            _automateController = new AutomateController();

            SetConnectionType(_automateController);

            _automateController.NextConnection();

            SingeltonBase<ConnectionHelper>.Instance.SetCurrentConnection(this);
        }

        /// <summary>
        /// Only CONFIG connections can be retried through this path. Any other type throws an
        /// Exception whose message names the type, for example "REMOTE not supported for retry".
        /// Remote retries go through RetryRemoteConnection instead.
        /// </summary>
        public void RetryConnection()
        {
            if(_currentConnectionType.Type != ConnectionType.CONFIG)
            {
                throw new Exception(_currentConnectionType.Type + " not supported for retry");
            }

            _currentConnectionType.RetryConnection();
        }
        #endregion

        #region Select VMware Clusters

        /// <summary>
        /// The result starts as the enum default. OpenModal overwrites it through its out parameter
        /// with the user's OK or Cancel choice.
        /// </summary>
        public MessageBoxPromptResultOkCancel DisplayVmwareClusterDescriptorsForSelection(VmwareClusterDescriptor[] clusters)
        {
            MessageBoxPromptResultOkCancel result = default(MessageBoxPromptResultOkCancel);

            var vmwareClusterDescriptorResultsController = new VMwareClusterDescriptorResultsController(this, clusters);
            vmwareClusterDescriptorResultsController.OpenModal(out result);

            return result;
        }

        /// <summary>
        /// The option starts as NONE and is replaced by the user's choice from the modal, which is
        /// shown with the target's name.
        /// </summary>
        public VmwareSslCertificateOption DisplayVmwareSslCertificateOptions(Target target)
        {
            VmwareSslCertificateOption result = VmwareSslCertificateOption.NONE;

            var vmwareSslCertificateOptionSelectionController = new VmwareSslCertificateOptionSelectionController(target.Name);
            vmwareSslCertificateOptionSelectionController.OpenModal(out result);

            return result;
        }
        #endregion

        #region Active Directory Connections

        /// <summary>
        /// The scan configuration modal is not made the current connection type. Its service gets
        /// this controller so that it can report scan results back.
        /// </summary>
        public void InitializeADScanConfiguration()
        {
            _adScanConfigurationController = new ADScanConfigurationController(this);
            _adScanConfigurationController.OpenModal();
        }

        /// <summary>
        /// The scan configuration reference is cleared without calling its CloseModal. The results
        /// modal is built from _scanResults, so UpdateScanResults must have stored them beforehand.
        /// </summary>
        public void DisplayADScanResults()
        {
            AppRunner.Invoke(new Action(() =>
            {
                if(_adScanConfigurationController != null)
                {
                    _adScanConfigurationController = null;
                }

                _adSearchResultsController = new ADSearchResultsController(this, _scanResults);
                _adSearchResultsController.OpenModal();
            }));
        }

        /// <summary>
        /// The protocol is reset and the search-results reference is dropped before the connection
        /// modal opens.
        /// </summary>
        public void InitializeADAutoConnectProcess(ActiveDirectoryScanResults scanResults)
        {
            AppRunner.Invoke(new Action(() =>
            {
                _currentProtocol = TargetProtocol.NONE;

                if(_adSearchResultsController != null)
                {
                    _adSearchResultsController = null;
                }

                _scanResults = scanResults;
                // The connections controller is created only when none exists. A second call
                // before completion reuses the controller built from the first call's scan
                // results.
                if(_adConnectionsController == null)
                {
                    _adConnectionsController = new ADConnectionsController(this, scanResults);
                }

                SetConnectionType(_adConnectionsController);

                _adConnectionsController.OpenModal();

                SingeltonBase<ConnectionHelper>.Instance.SetCurrentConnection(this);

                // Credentials are reset and switched to the Windows modal type before connecting
                // begins. This way every server in the scan shares that credential mode.
                SingeltonBase<CredentialsHelper>.Instance.ResetConnection();
                SingeltonBase<CredentialsHelper>.Instance.SetCurrentConnection(CredentialTypes.WindowsModal);

                // Connecting starts last, once the modal is open and both helpers point at this
                // flow.
                _service.BeginConnectingToServers(scanResults);
            }));
        }

        /// <summary>
        /// The branch is chosen by the current connection type. In the first pass, the connections
        /// modal is closed, and the retry flow opens only if some server was attempted and failed.
        /// In a retry pass, the errors modal gets the refreshed results and is re-enabled. Any
        /// other type does nothing.
        /// </summary>
        public void CompleteADAutoConnectProcess()
        {
            AppRunner.Invoke(new Action(() =>
            {
                if (_currentConnectionType.Type == ConnectionType.ACTIVE_DIRECTORY)
                {
                    if (_adConnectionsController != null)
                    {
                        _adConnectionsController.CloseModal();
                        _adConnectionsController = null;
                    }

                    var result = _scanResults.Servers.FirstOrDefault(x => x.WasConnectionAttempted && x.DidConnectionFail);
                    if (result != null)
                    {
                        InitializeADFailedConnectionRetryProcess();
                    }
                }
                else if (_currentConnectionType.Type == ConnectionType.ACTIVE_DIRECTORY_RETRY)
                {
                    _adConnectionErrorsController.RefreshScanResults(_scanResults);
                    _adConnectionErrorsController.EnableModal();
                }
            }));
        }

        /// <summary>
        /// A new errors controller is built on each call and becomes current. Later completions
        /// therefore take the ACTIVE_DIRECTORY_RETRY branch.
        /// </summary>
        public void InitializeADFailedConnectionRetryProcess()
        {
            AppRunner.Invoke(new Action(() =>
            {
                _adConnectionErrorsController = new ADConnectionErrorsController(this, _scanResults);

                SetConnectionType(_adConnectionErrorsController);

                _adConnectionErrorsController.OpenModal();
            }));
        }

        /// <summary>
        /// This is not wrapped in AppRunner.Invoke. It closes the errors modal and clears the
        /// reference, so a second call does nothing.
        /// </summary>
        public void CompleteADFailedConnectionRetryProcess()
        {
            if(_adConnectionErrorsController != null)
            {
                _adConnectionErrorsController.CloseModal();
                _adConnectionErrorsController = null;
            }
        }

        public void ShowADSearchError(string title, string body)
        {
            AppRunner.Invoke(new Action(() =>
            {
                // A new error modal is created for each message.
                var errorController = new ADSearchErrorController(title, body);
                errorController.OpenModal();
            }));
        }

        /// <summary>
        /// This replaces the stored results. Nothing is refreshed or redisplayed here.
        /// </summary>
        public void UpdateScanResults(ActiveDirectoryScanResults scanResults)
        {
            _scanResults = scanResults;
        }
        #endregion

        /// <summary>
        /// Disks are copied into a new ObservableCollection only when non-empty, so a null or empty
        /// Disks leaves the view model's current list in place. Duration options are refreshed each
        /// time, and both steps are skipped when the panel or its data context is null.
        /// </summary>
        public override void SetStepActive()
        {
            if(_panel != null && _panel.DataContext != null)
            {
                var dataContext = (SelectServersStepViewModel)_panel.DataContext;

                if (Disks != null && Disks.Count() > 0)
                {
                    dataContext.Disks = new System.Collections.ObjectModel.ObservableCollection<DiskViewModel>(Disks);
                }

                _service.SetDurationOptions(dataContext);
            }

            base.SetStepActive();
        }
    }
}
