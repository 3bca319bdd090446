/*
 * Runs the ClariionVNX storage collection as a wizard over local files instead of a live array.
 * InitializeStepControllers builds each step and registers its panel. StepChainOfResponsibility
 * then links the steps into a chain: folder selection, file list validation, file selection and
 * the livestream option, then either project naming or backup collection, and finally the run
 * progress step. When collection begins, a file-based connection is installed and the VNX target
 * is added from the first selected file plus every file still listed in the first selected folder.
 */
using System.Linq;
using DpackCollector.Controllers.Base;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Helper;
using DpackCollector.Services.Windows.Collectors;
using DpackCollector.Utility.Attributes;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Windows.Collectors
{
    [AssetType(CollectionType.ClariionVNX, CollectionCategory.Storage, AssetTypeDisplayMode.None, false)]
    public sealed class ClariionVNXController : AssetTypeBase
    {
        private FolderSelectionController _folderSelectionController;
        private FileListValidationController _fileListValidationController;
        private FileSelectionController _fileSelectionController;
        private LivestreamOptionStepController _livestreamOptionStepController;
        private ProjectNameController _projectNameController;
        private BackupCollectionController _backupCollectionController;
        private CollectorRunProgressController _collectorRunProgressController;

        public ClariionVNXController(CollectorProcessController controller) : base(controller)
        {
        }

        protected override void InitializeStepControllers()
        {
            _folderSelectionController = new FolderSelectionController(CollectionType.ClariionVNX);
            AddPanel(_folderSelectionController.Panel);

            _fileListValidationController = new FileListValidationController();
            AddPanel(_fileListValidationController.Panel);

            _fileSelectionController = new FileSelectionController();
            AddPanel(_fileSelectionController.Panel);

            _livestreamOptionStepController = new LivestreamOptionStepController();
            AddPanel(_livestreamOptionStepController.Panel);

            _projectNameController = new ProjectNameController();
            AddPanel(_projectNameController.Panel);

            _backupCollectionController = new BackupCollectionController();
            AddPanel(_backupCollectionController.Panel);
            // The backup step's view model is loaded with no status here, before any run exists.
            _backupCollectionController.LoadViewModel(ProgressStatus.None);

            _collectorRunProgressController = new CollectorRunProgressController();
            AddPanel(_collectorRunProgressController.Panel);

            // The shared settings hold this instance, and the next asset controller to initialize
            // replaces it with its own.
            AppRunner.Settings.CollectorRunProgressController = _collectorRunProgressController;

            SetSteps(_backupCollectionController, _projectNameController);
        }

        protected override void StepChainOfResponsibility()
        {
            _folderSelectionController.SetChainLinks(_fileListValidationController);
            // Folder selection is the entry step, so it is the one made active.
            _folderSelectionController.SetStepActive();

            _fileListValidationController.SetChainLinks(_fileSelectionController);

            _fileSelectionController.SetChainLinks(_livestreamOptionStepController);

            // The livestream step gets two successors, project naming and backup collection, and
            // both lead to the same run progress step.
            _livestreamOptionStepController.SetChainLinks(_projectNameController, _backupCollectionController);

            _projectNameController.SetChainLinks(_collectorRunProgressController);

            _backupCollectionController.SetChainLinks(_collectorRunProgressController);
        }

        public override void BeginCollection()
        {
            // The file provider becomes the current connection before StartConnection adds the
            // target.
            var provider = new FileConnectionProvider(1);
            SingeltonBase<ConnectionHelper>.Instance.SetCurrentConnection(provider);
            StartConnection();
        }

        public override void StartConnection()
        {
            // Indexes the first entry of both FileList and FolderList, so both must be non-empty
            // by now. If FileListValidationController.CanBeActive has run, FolderList[0] holds
            // only the files that TargetManager accepted.
            _targetManager.AddVnxTarget( 
                AppRunner.Settings.FileList[0].FilePath,
                AppRunner.Settings.FolderList[0].FilesInFolderDirectory.Select(s=>s.FilePath).ToArray());
        }
    }
}
