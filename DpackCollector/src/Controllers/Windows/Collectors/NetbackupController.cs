/*
 * Sets up the Netbackup collection flow, which accepts either selected files or folders. The chain
 * starts at the OS type step, which links to folder selection and to file selection; the folder
 * path passes through file validation, and both paths meet at the livestream option. That option
 * branches to project naming or backup collection, and both end at run progress. Collection checks
 * the selected files first: if there are any, only the first becomes a target; otherwise each
 * folder becomes one target carrying all its file paths.
 */
using System.Linq;
using DpackCollector.Controllers.Base;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Helper;
using DpackCollector.Utility.Attributes;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Windows.Collectors
{
    [AssetType(CollectionType.Netbackup, CollectionCategory.DataProtection,AssetTypeDisplayMode.None)]
    public sealed class NetbackupController : AssetTypeBase
    {
        private FileValidationOsTypeController _fileValidationOsTypeController;
        private FolderSelectionController _folderSelectionController;
        private FileValidationController _fileValidationController;
        private FileSelectionController _fileSelectionController;
        private LivestreamOptionStepController _livestreamOptionStepController;
        private ProjectNameController _projectNameController;
        private BackupCollectionController _backupCollectionController;
        private CollectorRunProgressController _collectorRunProgressController;

        public NetbackupController(CollectorProcessController controller) : base(controller)
        {
        }

        /// <summary>
        /// Panels are added in the order the controllers are created; folder selection and file
        /// validation both receive the Netbackup type so their services build matching view models.
        /// </summary>
        protected override void InitializeStepControllers()
        {
            _fileValidationOsTypeController = new FileValidationOsTypeController();
            AddPanel(_fileValidationOsTypeController.Panel);
            _folderSelectionController = new FolderSelectionController(CollectionType.Netbackup);
            AddPanel(_folderSelectionController.Panel);
            _fileValidationController = new FileValidationController(CollectionType.Netbackup);
            AddPanel(_fileValidationController.Panel);
            _fileSelectionController = new FileSelectionController();
            AddPanel(_fileSelectionController.Panel);
            _livestreamOptionStepController = new LivestreamOptionStepController();
            AddPanel(_livestreamOptionStepController.Panel);
            _projectNameController = new ProjectNameController();
            AddPanel(_projectNameController.Panel);
            _backupCollectionController = new BackupCollectionController();
            AddPanel(_backupCollectionController.Panel);
            // Only backup collection gets its view model now; the progress step's view model
            // depends on the output option given to its LoadViewModel.
            _backupCollectionController.LoadViewModel(ProgressStatus.None);
            _collectorRunProgressController = new CollectorRunProgressController();
            AddPanel(_collectorRunProgressController.Panel);
            AppRunner.Settings.CollectorRunProgressController = _collectorRunProgressController;
            SetSteps(_backupCollectionController, _projectNameController);
        }

        protected override void StepChainOfResponsibility()
        {
            // The OS type step gets two links, folder selection first and file selection second,
            // and it is the only step activated here.
            _fileValidationOsTypeController.SetChainLinks(_folderSelectionController, _fileSelectionController);
            _fileValidationOsTypeController.SetStepActive();
            _folderSelectionController.SetChainLinks(_fileValidationController);
            _fileValidationController.SetChainLinks(_livestreamOptionStepController);
            _fileSelectionController.SetChainLinks(_livestreamOptionStepController);
            _livestreamOptionStepController.SetChainLinks(_projectNameController, _backupCollectionController);
            _projectNameController.SetChainLinks(_collectorRunProgressController);
            _backupCollectionController.SetChainLinks(_collectorRunProgressController);
        }

        public override void BeginCollection()
        {
            // The count follows StartConnection: one target for the first selected file, otherwise
            // one per folder. Two folders give a count of 2 whatever their file totals.
            var provider = new FileConnectionProvider(AppRunner.Settings.FileList != null && AppRunner.Settings.FileList.Count > 0 ? 1 : AppRunner.Settings.FolderList.Count);
            SingeltonBase<ConnectionHelper>.Instance.SetCurrentConnection(provider);
            StartConnection();
        }

        public override void StartConnection()
        {
            // A null or empty FileList falls through to the folders, so FolderList must not be
            // null then; if it is empty, no target is added and the provider count above is 0.
            if (AppRunner.Settings.FileList != null && AppRunner.Settings.FileList.Count > 0)
            {
                // Even with three files selected, only the first path is sent, wrapped in a
                // one-element array.
                var files = new[] {AppRunner.Settings.FileList[0].FilePath };
                _targetManager.AddNetbackupTarget(files);
            }
            else
            {
                foreach (var folder in AppRunner.Settings.FolderList)
                {
                    // Each folder's files go together as one array, so a folder of 4 files yields
                    // one target holding 4 paths.
                    _targetManager.AddNetbackupTarget(folder.FilesInFolderDirectory.Select(s=>s.FilePath).ToArray());
                }
            }
        }
    }
}
