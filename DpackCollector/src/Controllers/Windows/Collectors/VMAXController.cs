/*
 * Drives the VMAX storage collection wizard over local files, with a legacy path and a current
 * path. Two folder selection steps are built, one with the legacy flag and one without. The family
 * step leads to either, and both converge on file selection, VMAX file validation and the
 * livestream option, then project naming or backup, then run progress. When collection begins, a
 * file connection is installed and StartConnection picks the target call from
 * AppRunner.Settings.IsLegacy.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Helper;
using DpackCollector.Services.Windows.Collectors;
using DpackCollector.Utility.Attributes;
using DpackCollector.Utility.Enums;
using System.Linq;
using DotNetPLog;

namespace DpackCollector.Controllers.Windows.Collectors
{
    [AssetType(CollectionType.VMAX, CollectionCategory.Storage, AssetTypeDisplayMode.None, false)]
    public sealed class VMAXController : AssetTypeBase
    {
        private VMAXIntroductionController _vmaxIntroductionController;
        private VMAXFamilyController _vmaxFamilyController;
        private VMAXFileValidationController _vmaxFileValidationController;
        private FolderSelectionController _folderSelectionControllerLegacy;
        private FolderSelectionController _folderSelectionController3;
        private FileSelectionController _fileSelectionController;
        private LivestreamOptionStepController _livestreamOptionStepController;
        private ProjectNameController _projectNameController;
        private BackupCollectionController _backupCollectionController;
        private CollectorRunProgressController _collectorRunProgressController;

        public VMAXController(CollectorProcessController controller) : base(controller)
        {
        }

        protected override void InitializeStepControllers()
        {
            _vmaxIntroductionController = new VMAXIntroductionController();
            AddPanel(_vmaxIntroductionController.Panel);

            _vmaxFamilyController = new VMAXFamilyController();
            AddPanel(_vmaxFamilyController.Panel);

            // The same step type is built twice; this instance gets isLegacy true.
            _folderSelectionControllerLegacy = new FolderSelectionController(CollectionType.VMAX, true);
            AddPanel(_folderSelectionControllerLegacy.Panel);

            _folderSelectionController3 = new FolderSelectionController(CollectionType.VMAX);
            AddPanel(_folderSelectionController3.Panel);

            _fileSelectionController = new FileSelectionController();
            AddPanel(_fileSelectionController.Panel);

            _vmaxFileValidationController = new VMAXFileValidationController();
            AddPanel(_vmaxFileValidationController.Panel);

            _livestreamOptionStepController = new LivestreamOptionStepController();
            AddPanel(_livestreamOptionStepController.Panel);

            _projectNameController = new ProjectNameController();
            AddPanel(_projectNameController.Panel);

            _backupCollectionController = new BackupCollectionController();
            AddPanel(_backupCollectionController.Panel);
            // Loaded with no status before any run.
            _backupCollectionController.LoadViewModel(ProgressStatus.None);

            _collectorRunProgressController = new CollectorRunProgressController();
            AddPanel(_collectorRunProgressController.Panel);

            // The progress step in shared settings is replaced by the next asset controller that
            // initializes.
            AppRunner.Settings.CollectorRunProgressController = _collectorRunProgressController;

            SetSteps(_backupCollectionController, _projectNameController);
        }

        protected override void StepChainOfResponsibility()
        {
            // The chain starts at the introduction step, which leads to the family step.
            _vmaxIntroductionController.SetChainLinks(_vmaxFamilyController);
            _vmaxIntroductionController.SetStepActive();

            // The family step has two successors, the legacy and the current folder selection
            // steps.
            _vmaxFamilyController.SetChainLinks(_folderSelectionControllerLegacy, _folderSelectionController3);

            _folderSelectionControllerLegacy.SetChainLinks(_fileSelectionController);
            // Both folder paths merge at the same file selection step.
            _folderSelectionController3.SetChainLinks(_fileSelectionController);

            _fileSelectionController.SetChainLinks(_vmaxFileValidationController);

            _vmaxFileValidationController.SetChainLinks(_livestreamOptionStepController);

            _livestreamOptionStepController.SetChainLinks(_projectNameController, _backupCollectionController);

            _projectNameController.SetChainLinks(_collectorRunProgressController);

            _backupCollectionController.SetChainLinks(_collectorRunProgressController);
        }

        public override void BeginCollection()
        {
            // The file provider becomes current before the target is added.
            var provider = new FileConnectionProvider(1);
            SingeltonBase<ConnectionHelper>.Instance.SetCurrentConnection(provider);
            StartConnection();
        }

        public override void StartConnection()
        {
            // The branch follows the shared IsLegacy setting, not the folder step object that was
            // used. Both calls receive the same arguments.
            if (AppRunner.Settings.IsLegacy)
            {
                // Both branches need FileList and FolderList to have at least one entry each.
                _targetManager.AddVmax1_2Target(
                    AppRunner.Settings.FileList[0].FilePath,
                    AppRunner.Settings.FolderList[0].FilesInFolderDirectory.Select(s => s.FilePath).ToArray());
            }
            else
            {
                _targetManager.AddVmax3Target(
           AppRunner.Settings.FileList[0].FilePath,
           AppRunner.Settings.FolderList[0].FilesInFolderDirectory.Select(s => s.FilePath).ToArray());
            }
        }
    }
}
