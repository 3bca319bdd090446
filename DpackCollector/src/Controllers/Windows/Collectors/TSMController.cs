/*
 * Sets up the TSM collection flow, which accepts either selected files or folders. The chain
 * starts at the OS type step, which links to folder selection and to file selection; unlike the
 * Netbackup and Networker flows there is no file validation step, so folder selection leads
 * straight to the livestream option. From there the flow branches to project naming or backup
 * collection, and both end at run progress. Collection sends only the first selected file when
 * files exist, otherwise one target per folder.
 */
using System.Linq;
using DpackCollector.Controllers.Base;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Helper;
using DpackCollector.Utility.Attributes;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Windows.Collectors
{
    [AssetType(CollectionType.TSM, CollectionCategory.DataProtection,AssetTypeDisplayMode.Preview)]
    public sealed class TSMController : AssetTypeBase
    {
        private FileValidationOsTypeController _fileValidationOsTypeController;
        private FolderSelectionController _folderSelectionController;
        private FileSelectionController _fileSelectionController;
        private LivestreamOptionStepController _livestreamOptionStepController;
        private ProjectNameController _projectNameController;
        private BackupCollectionController _backupCollectionController;
        private CollectorRunProgressController _collectorRunProgressController;

        public TSMController(CollectorProcessController controller) : base(controller)
        {
        }

        /// <summary>
        /// Seven step controllers, none for file validation; folder selection receives the TSM type
        /// so its service builds the matching view model.
        /// </summary>
        protected override void InitializeStepControllers()
        {
            _fileValidationOsTypeController = new FileValidationOsTypeController();
            AddPanel(_fileValidationOsTypeController.Panel);
            _folderSelectionController = new FolderSelectionController(CollectionType.TSM);
            AddPanel(_folderSelectionController.Panel);
            _fileSelectionController = new FileSelectionController();
            AddPanel(_fileSelectionController.Panel);
            _livestreamOptionStepController = new LivestreamOptionStepController();
            AddPanel(_livestreamOptionStepController.Panel);
            _projectNameController = new ProjectNameController();
            AddPanel(_projectNameController.Panel);
            _backupCollectionController = new BackupCollectionController();
            AddPanel(_backupCollectionController.Panel);
            // Only backup collection is bound now; the progress step's view model depends on the
            // output option given to its LoadViewModel.
            _backupCollectionController.LoadViewModel(ProgressStatus.None);
            _collectorRunProgressController = new CollectorRunProgressController();
            AddPanel(_collectorRunProgressController.Panel);
            AppRunner.Settings.CollectorRunProgressController = _collectorRunProgressController;
            // SetSteps receives the backup collection and project name steps, the two branches
            // that follow the livestream option.
            SetSteps(_backupCollectionController, _projectNameController);
        }

        protected override void StepChainOfResponsibility()
        {
            _fileValidationOsTypeController.SetChainLinks(_folderSelectionController, _fileSelectionController);
            // The OS type step is the only one activated here; folder selection is its first link
            // and file selection its second.
            _fileValidationOsTypeController.SetStepActive();

            // Folder selection links directly to the livestream option, with no validation step in
            // between.
            _folderSelectionController.SetChainLinks(_livestreamOptionStepController);
            _fileSelectionController.SetChainLinks(_livestreamOptionStepController);
            _livestreamOptionStepController.SetChainLinks(_projectNameController, _backupCollectionController);
            _projectNameController.SetChainLinks(_collectorRunProgressController);
            _backupCollectionController.SetChainLinks(_collectorRunProgressController);
        }

        public override void BeginCollection()
        {
            // The count follows StartConnection: one target for the first selected file (file
            // selection keeps every file browsed for TSM), otherwise one per folder.
            var provider = new FileConnectionProvider(AppRunner.Settings.FileList != null && AppRunner.Settings.FileList.Count > 0 ? 1 : AppRunner.Settings.FolderList.Count);
            SingeltonBase<ConnectionHelper>.Instance.SetCurrentConnection(provider);
            StartConnection();
        }

        public override void StartConnection()
        {
            // If FileList is null or empty, the folders are used and FolderList must not be null;
            // an empty FolderList adds no target and leaves the provider count at 0.
            if (AppRunner.Settings.FileList != null && AppRunner.Settings.FileList.Count > 0)
            {
                // With two files selected, only the first path is sent, in a one-element array.
                var files = new[] { AppRunner.Settings.FileList[0].FilePath };
                _targetManager.AddTsmTarget(files);
            }
            else
            {
                foreach (var folder in AppRunner.Settings.FolderList)
                {
                    // A folder holding 5 files becomes one target whose array carries all 5 paths.
                    _targetManager.AddTsmTarget(folder.FilesInFolderDirectory.Select(s => s.FilePath).ToArray());
                }
            }
        }
    }
}
