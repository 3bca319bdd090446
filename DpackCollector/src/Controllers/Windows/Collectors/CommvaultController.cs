/*
 * Sets up the Commvault file-based collection flow: each step controller is created and its panel
 * added, then the steps are chained from file selection to the livestream option. That option
 * branches to project naming or backup collection, and both lead to the run-progress step.
 * Starting collection registers a file connection provider whose count is the number of selected
 * files, then adds one Commvault target for each file path.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Helper;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Utility.Attributes;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Windows.Collectors
{
    [AssetType(CollectionType.Commvault, CollectionCategory.DataProtection,AssetTypeDisplayMode.None)]
    public sealed class CommvaultController : AssetTypeBase
    {
        private FileSelectionController _fileSelectionController;
        private LivestreamOptionStepController _livestreamOptionStepController;
        private ProjectNameController _projectNameController;
        private BackupCollectionController _backupCollectionController;
        private CollectorRunProgressController _collectorRunProgressController;

        public CommvaultController(CollectorProcessController controller) : base(controller)
        {
        }

        /// <summary>
        /// Backup collection is the only step whose view model is bound here; the run-progress view
        /// model depends on the output option passed to its LoadViewModel.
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
            // The progress step is kept in the shared settings so it can be reached without this
            // controller.
            AppRunner.Settings.CollectorRunProgressController = _collectorRunProgressController;
            SetSteps(_backupCollectionController, _projectNameController);
        }

        protected override void StepChainOfResponsibility()
        {
            // File selection is activated once its link is set; it is the only step activated here
            // and none links into it.
            _fileSelectionController.SetChainLinks(_livestreamOptionStepController);
            _fileSelectionController.SetStepActive();
            _livestreamOptionStepController.SetChainLinks(_projectNameController, _backupCollectionController);
            _projectNameController.SetChainLinks(_collectorRunProgressController);
            _backupCollectionController.SetChainLinks(_collectorRunProgressController);
        }

        public override void BeginCollection()
        {
            // The count matches the targets added below, one per file: two selected files give 2.
            // FileList must not be null, as there is no check.
            var provider = new FileConnectionProvider(AppRunner.Settings.FileList.Count);
            SingeltonBase<ConnectionHelper>.Instance.SetCurrentConnection(provider);
            StartConnection();
        }

        public override void StartConnection()
        {
            foreach (var file in AppRunner.Settings.FileList)
            {
                _targetManager.AddCommvaultTarget(file.FilePath);
            }
        }
    }
}
