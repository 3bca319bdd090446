/*
 * Sets up the Avamar file-based collection flow by creating each step controller, adding its
 * panel, and then linking the steps into a chain that starts at file selection. File selection
 * leads to the livestream option, which branches to project naming or backup collection, and both
 * branches end at the run-progress step. Starting collection registers a file connection provider
 * sized to the selected files, then adds one Avamar target per file.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Helper;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Utility.Attributes;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Windows.Collectors
{
    [AssetType(CollectionType.Avamar, CollectionCategory.DataProtection,AssetTypeDisplayMode.None)]
    public sealed class AvamarController : AssetTypeBase
    {
        private FileSelectionController _fileSelectionController;
        private LivestreamOptionStepController _livestreamOptionStepController;
        private ProjectNameController _projectNameController;
        private BackupCollectionController _backupCollectionController;
        private CollectorRunProgressController _collectorRunProgressController;

        public AvamarController(CollectorProcessController controller) : base(controller)
        {
        }

        /// <summary>
        /// Only the backup collection step gets its view model here; the run-progress step's view
        /// model comes from its own LoadViewModel, which needs the chosen output option.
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
            // Stores the progress step in the shared settings so it can be reached without going
            // through this controller.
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
            // The count matches the targets StartConnection adds, one per file: three selected
            // files give 3. FileList must not be null here, as nothing checks it.
            var provider = new FileConnectionProvider(AppRunner.Settings.FileList.Count);
            SingeltonBase<ConnectionHelper>.Instance.SetCurrentConnection(provider);
            StartConnection();
        }

        public override void StartConnection()
        {
            foreach (var file in AppRunner.Settings.FileList)
            {
                _targetManager.AddAvamarTarget(file.FilePath);
            }
        }
    }
}
