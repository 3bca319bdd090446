/*
 * Drives the Isilon storage collection wizard against a remote target. The step chain runs from
 * cluster selection through the livestream option, then to either project naming or backup
 * collection, and ends at the run progress step. StartConnection adds ConnectionHelper's current
 * target with the Isilon protocol.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Helper;
using DpackCollector.Services.Windows.Collectors;
using DpackCollector.Utility.Attributes;
using DpackCollector.Utility.Enums;
using DotNetPLog;

namespace DpackCollector.Controllers.Windows.Collectors.Storage.Isilon
{
    [AssetType(CollectionType.Isilon, CollectionCategory.Storage, AssetTypeDisplayMode.LimitedPreview, false)]
    public sealed class IsilonController : AssetTypeBase
    {
        private ClusterSelectionController _clusterSelectionController;
        private LivestreamOptionStepController _livestreamOptionStepController;
        private ProjectNameController _projectNameController;
        private BackupCollectionController _backupCollectionController;
        private CollectorRunProgressController _collectorRunProgressController;

        public IsilonController(CollectorProcessController controller) : base(controller)
        {
        }

        protected override void InitializeStepControllers()
        {
            _clusterSelectionController = new ClusterSelectionController(CollectionType.Isilon);
            AddPanel(_clusterSelectionController.Panel);

            _livestreamOptionStepController = new LivestreamOptionStepController();
            AddPanel(_livestreamOptionStepController.Panel);

            _projectNameController = new ProjectNameController();
            AddPanel(_projectNameController.Panel);

            _backupCollectionController = new BackupCollectionController();
            AddPanel(_backupCollectionController.Panel);
            // Loaded with no status, before any run has taken place.
            _backupCollectionController.LoadViewModel(ProgressStatus.None);

            _collectorRunProgressController = new CollectorRunProgressController();
            AddPanel(_collectorRunProgressController.Panel);

            // Whichever asset controller initializes last owns this shared setting.
            AppRunner.Settings.CollectorRunProgressController = _collectorRunProgressController;

            SetSteps(_backupCollectionController, _projectNameController);
        }

        protected override void StepChainOfResponsibility()
        {
            _clusterSelectionController.SetChainLinks(_livestreamOptionStepController);
            // Cluster selection opens the chain, so it is made active here.
            _clusterSelectionController.SetStepActive();

            // The livestream step branches to project naming or backup, and both branches end at
            // run progress.
            _livestreamOptionStepController.SetChainLinks(_projectNameController, _backupCollectionController);

            _projectNameController.SetChainLinks(_collectorRunProgressController);

            _backupCollectionController.SetChainLinks(_collectorRunProgressController);
            
        }

        public override void StartConnection()
        {
            // The target name is read from ConnectionHelper at the moment the connection starts.
            _targetManager.AddRemoteTarget(ConnectionHelper.Instance.CurrentTarget.Name, TargetProtocol.PLOG_TARGET_ISILON);
        }
    }
}
