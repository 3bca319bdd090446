/*
 * Drives the NetApp storage collection wizard against a remote target, with an optional
 * performance-collection phase. The steps run from cluster selection through a warning and the
 * livestream option to either project naming or backup. Both of those can continue to either the
 * run progress step or the performance progress step. When a run starts with performance
 * collection on, web-service connectivity decides the output option and progress reports are
 * routed to the performance step. The completion that follows signals that step and clears the
 * flag, so any later completion takes the base path.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Helper;
using DpackCollector.Services.Windows.Collectors;
using DpackCollector.Utility.Attributes;
using DpackCollector.Utility.Enums;
using DotNetPLog;

namespace DpackCollector.Controllers.Windows.Collectors
{
    [AssetType(CollectionType.NetApp, CollectionCategory.Storage, AssetTypeDisplayMode.Preview, false)]
    public sealed class NetAppController : AssetTypeBase
    {
        private ClusterSelectionController _clusterSelectionController;
        private PerformanceCollectionProgressController _performanceCollectionProgressController;
        private WarningController _warningController;
        private LivestreamOptionStepController _livestreamOptionStepController;
        private ProjectNameController _projectNameController;
        private BackupCollectionController _backupCollectionController;
        private CollectorRunProgressController _collectorRunProgressController;

        public NetAppController(CollectorProcessController controller) : base(controller)
        {
        }

        protected override void InitializeStepControllers()
        {
            _clusterSelectionController = new ClusterSelectionController(CollectionType.NetApp);
            AddPanel(_clusterSelectionController.Panel);

            _warningController = new WarningController(CollectionType.NetApp);
            AddPanel(_warningController.Panel);

            _livestreamOptionStepController = new LivestreamOptionStepController();
            AddPanel(_livestreamOptionStepController.Panel);

            _projectNameController = new ProjectNameController();
            AddPanel(_projectNameController.Panel);

            _performanceCollectionProgressController = new PerformanceCollectionProgressController();
            AddPanel(_performanceCollectionProgressController.Panel);

            _backupCollectionController = new BackupCollectionController();
            AddPanel(_backupCollectionController.Panel);
            _backupCollectionController.LoadViewModel(ProgressStatus.None);

            _collectorRunProgressController = new CollectorRunProgressController();
            AddPanel(_collectorRunProgressController.Panel);

            AppRunner.Settings.CollectorRunProgressController = _collectorRunProgressController;

            SetSteps(_backupCollectionController, _projectNameController);
        }

        protected override void StepChainOfResponsibility()
        {
            _clusterSelectionController.SetChainLinks(_warningController);
            _clusterSelectionController.SetStepActive();

            _warningController.SetChainLinks(_livestreamOptionStepController);

            _livestreamOptionStepController.SetChainLinks(_projectNameController, _backupCollectionController);

            // There are two successors here, the run progress step and the performance progress
            // step; the backup step below gets the same pair.
            _projectNameController.SetChainLinks(_collectorRunProgressController, _performanceCollectionProgressController);

            _performanceCollectionProgressController.SetChainLinks(_collectorRunProgressController);

            _backupCollectionController.SetChainLinks(_collectorRunProgressController, _performanceCollectionProgressController);
            
        }

        public override void StartConnection()
        {
            // The target name comes from ConnectionHelper's current target, paired with the NetApp
            // protocol.
            _targetManager.AddRemoteTarget(ConnectionHelper.Instance.CurrentTarget.Name, TargetProtocol.PLOG_TARGET_NETAPP);
        }

        /// <summary>
        /// Gives callers outside this controller access to the performance progress step.
        /// </summary>
        public PerformanceCollectionProgressController GetPerformanceCollectionProgressController()
        {
            return _performanceCollectionProgressController;
        }

        public override void CollectionStarted()
        {
            // Prevents a second start. The flag is set only at the end of this method and cleared
            // by PerformanceCollectionProgressController.SignalRunCompleted.
            if (AppRunner.IsCollecting)
                return;

            // With performance collection on, output goes to both the file and the web service
            // when the service is connected, otherwise to file only. An "upload now" run then
            // names the file as the backup step does by default.
            if (AppRunner.Settings.WithPerformanceCollection && !AppRunner.WebServiceConnected
                && AppRunner.Settings.OutputOption == CollectorRunOutputOptions.UploadNow)
                AppRunner.Settings.SIOKITName = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory,
                    $"{AppRunner.Settings.ProjectName}_{SingeltonBase<CollectionTypeHelper>.Instance.MapEnumToDisplayString(AppRunner.Settings.CurrentCollectionType)}.siokit");
            // This must follow the naming check, which reads the option as the user left it.
            // Example: performance on, web service disconnected and UploadNow chosen yields a name
            // like <base dir>\Proj_<display>.siokit, and the option is then switched to
            // CreatePackage. With the service connected, no name is set and the option becomes or
            // stays UploadNow.
            if (AppRunner.Settings.WithPerformanceCollection)
                AppRunner.Settings.OutputOption = AppRunner.WebServiceConnected
                                                      ? CollectorRunOutputOptions.UploadNow
                                                      : CollectorRunOutputOptions.CreatePackage;

            // From here on the target manager reports to the performance step instead of the run
            // progress step.
            _targetManager.CollectorRunController = _performanceCollectionProgressController;
            // The view model is loaded before any progress arrives, because the performance step
            // ignores updates while its DataContext is not its view model.
            _performanceCollectionProgressController.LoadViewModel();
            _controller.HideCollectorProcessHeader();
            AppRunner.IsCollecting = true;
        }

        public override void CollectionComplete(ProgressStatus status, string fileName = "")
        {
            if (AppRunner.Settings.WithPerformanceCollection)
            {
                _performanceCollectionProgressController.SignalRunCompleted(status);
                // Cleared so that the next completion goes through the base handling.
                AppRunner.Settings.WithPerformanceCollection = false;
            }
            else
            {
                base.CollectionComplete(status, fileName);
            }

        }
    }
}
