/*
 * Sets up the Veeam file-based collection flow, which its asset-type attribute marks with the
 * Preview display mode. Step controllers are created with their panels and chained from file
 * selection to the livestream option, which branches to project naming or backup collection, and
 * both lead to run progress. Starting collection registers a file connection provider counting the
 * selected files, then adds one Veeam target per file path.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Helper;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Utility.Attributes;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Windows.Collectors
{
    [AssetType(CollectionType.Veeam, CollectionCategory.DataProtection,AssetTypeDisplayMode.Preview)]
    public sealed class VeeamController : AssetTypeBase
    {
        private FileSelectionController _fileSelectionController;
        private LivestreamOptionStepController _livestreamOptionStepController;
        private ProjectNameController _projectNameController;
        private BackupCollectionController _backupCollectionController;
        private CollectorRunProgressController _collectorRunProgressController;

        public VeeamController(CollectorProcessController controller) : base(controller)
        {
        }

        /// <summary>
        /// Only the backup collection step binds a view model here; the run-progress step gets its
        /// own once an output option reaches its LoadViewModel.
        /// </summary>
        protected override void InitializeStepControllers()
        {
            _fileSelectionController = new FileSelectionController();
            AddPanel(_fileSelectionController.Panel);
            _livestreamOptionStepController = new LivestreamOptionStepController();
            AddPanel(_livestreamOptionStepController.Panel);
            _projectNameController = new ProjectNameController();
            AddPanel(_projectNameController.Panel);
            _backupCollectionController = new BackupCollectionController();
            AddPanel(_backupCollectionController.Panel);
            _backupCollectionController.LoadViewModel(ProgressStatus.None);
            _collectorRunProgressController = new CollectorRunProgressController();
            AddPanel(_collectorRunProgressController.Panel);
            // The progress step is stored in the shared settings so it can be reached without this
            // controller.
            AppRunner.Settings.CollectorRunProgressController = _collectorRunProgressController;
            SetSteps(_backupCollectionController, _projectNameController);
        }

        protected override void StepChainOfResponsibility()
        {
            // File selection is the only step activated here and the only one that no other step
            // links to.
            _fileSelectionController.SetChainLinks(_livestreamOptionStepController);
            _fileSelectionController.SetStepActive();
            _livestreamOptionStepController.SetChainLinks(_projectNameController, _backupCollectionController);
            _projectNameController.SetChainLinks(_collectorRunProgressController);
            _backupCollectionController.SetChainLinks(_collectorRunProgressController);
        }

        public override void BeginCollection()
        {
            // The count equals the targets added below, one per file: four selected files give 4.
            // FileList must not be null, as nothing checks it.
            var provider = new FileConnectionProvider(AppRunner.Settings.FileList.Count);
            SingeltonBase<ConnectionHelper>.Instance.SetCurrentConnection(provider);
            StartConnection();
        }

        public override void StartConnection()
        {
            foreach (var file in AppRunner.Settings.FileList)
            {
                _targetManager.AddVeeamTarget(file.FilePath);
            }
        }
    }
}
