/*
 * Drives the Unity storage collection wizard against a remote target. The chain goes from cluster
 * selection to the livestream option, then either project naming or backup collection, and on to
 * the run progress step. StartConnection registers ConnectionHelper's current target with the
 * Unity protocol.
 */
using DotNetPLog;
using DpackCollector.Controllers.Base;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Helper;
using DpackCollector.Services.Windows.Collectors;
using DpackCollector.Utility.Attributes;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Windows.Collectors
{
    [AssetType(CollectionType.Unity, CollectionCategory.Storage, AssetTypeDisplayMode.None, false)]
    public sealed class UnityController : AssetTypeBase
    {
        private ClusterSelectionController _clusterSelectionController;
        private LivestreamOptionStepController _livestreamOptionStepController;
        private ProjectNameController _projectNameController;
        private BackupCollectionController _backupCollectionController;
        private CollectorRunProgressController _collectorRunProgressController;

        public UnityController(CollectorProcessController controller)
            : base(controller)
        {
        }

        protected override void InitializeStepControllers()
        {
            _clusterSelectionController = new ClusterSelectionController(CollectionType.Unity);
            AddPanel(_clusterSelectionController.Panel);

            _livestreamOptionStepController = new LivestreamOptionStepController();
            AddPanel(_livestreamOptionStepController.Panel);

            _projectNameController = new ProjectNameController();
            AddPanel(_projectNameController.Panel);

            _backupCollectionController = new BackupCollectionController();
            AddPanel(_backupCollectionController.Panel);
            // The backup step starts out with no status before any run.
            _backupCollectionController.LoadViewModel(ProgressStatus.None);

            _collectorRunProgressController = new CollectorRunProgressController();
            AddPanel(_collectorRunProgressController.Panel);

            // This instance replaces whatever progress step another asset controller stored in
            // shared settings earlier.
            AppRunner.Settings.CollectorRunProgressController = _collectorRunProgressController;

            SetSteps(_backupCollectionController, _projectNameController);
        }

        protected override void StepChainOfResponsibility()
        {
            _clusterSelectionController.SetChainLinks(_livestreamOptionStepController);
            // The first step in the chain is made active.
            _clusterSelectionController.SetStepActive();

            // Two successors are linked: project naming and backup collection, each leading to run
            // progress.
            _livestreamOptionStepController.SetChainLinks(_projectNameController, _backupCollectionController);

            _projectNameController.SetChainLinks(_collectorRunProgressController);

            _backupCollectionController.SetChainLinks(_collectorRunProgressController);
        }

        public override void StartConnection()
        {
            // Only the current target's name and the Unity protocol are passed to the target
            // manager.
            _targetManager.AddRemoteTarget(ConnectionHelper.Instance.CurrentTarget.Name, TargetProtocol.PLOG_TARGET_UNITY);
        }
    }
}
