/*
 * Sets up the Networker collection flow for either selected files or folders. The chain begins at
 * the OS type step, which links to folder selection and to file selection; folder selection
 * continues through file validation, and both paths join at the livestream option. From there the
 * flow goes to project naming or backup collection, then to run progress. Collection uses only the
 * first selected file when files exist, otherwise one target per folder with all of that folder's
 * file paths.
 */
using System.Linq;
using DpackCollector.Controllers.Base;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Helper;
using DpackCollector.Utility.Attributes;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Windows.Collectors
{
    [AssetType(CollectionType.Networker, CollectionCategory.DataProtection,AssetTypeDisplayMode.None)]
    public sealed class NetworkerController : AssetTypeBase
    {
        private FileValidationOsTypeController _fileValidationOsTypeController;
        private FolderSelectionController _folderSelectionController;
        private FileValidationController _fileValidationController;
        private FileSelectionController _fileSelectionController;
        private LivestreamOptionStepController _livestreamOptionStepController;
        private ProjectNameController _projectNameController;
        private BackupCollectionController _backupCollectionController;
        private CollectorRunProgressController _collectorRunProgressController;

        public NetworkerController(CollectorProcessController controller) : base(controller)
        {
        }

        /// <summary>
        /// Controllers are created and their panels added in the same order; folder selection and
        /// file validation receive the Networker type so their services choose matching view
        /// models.
        /// </summary>
        protected override void InitializeStepControllers()
        {
            _fileValidationOsTypeController = new FileValidationOsTypeController();
            AddPanel(_fileValidationOsTypeController.Panel);
            _folderSelectionController = new FolderSelectionController(CollectionType.Networker);
            AddPanel(_folderSelectionController.Panel);
            _fileValidationController = new FileValidationController(CollectionType.Networker);
            AddPanel(_fileValidationController.Panel);
            _fileSelectionController = new FileSelectionController();
            AddPanel(_fileSelectionController.Panel);
            _livestreamOptionStepController = new LivestreamOptionStepController();
            AddPanel(_livestreamOptionStepController.Panel);
            _projectNameController = new ProjectNameController();
            AddPanel(_projectNameController.Panel);
            _backupCollectionController = new BackupCollectionController();
            AddPanel(_backupCollectionController.Panel);
            // Backup collection alone gets its view model here; the run-progress view model waits
            // for an output option passed to its LoadViewModel.
            _backupCollectionController.LoadViewModel(ProgressStatus.None);
            _collectorRunProgressController = new CollectorRunProgressController();
            AddPanel(_collectorRunProgressController.Panel);
            AppRunner.Settings.CollectorRunProgressController = _collectorRunProgressController;
            SetSteps(_backupCollectionController, _projectNameController);
        }

        protected override void StepChainOfResponsibility()
        {
            // Folder selection is the OS type step's first link and file selection its second;
            // this is the only step activated.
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
            // one per folder.
            var provider = new FileConnectionProvider(AppRunner.Settings.FileList != null && AppRunner.Settings.FileList.Count > 0 ? 1 : AppRunner.Settings.FolderList.Count);
            SingeltonBase<ConnectionHelper>.Instance.SetCurrentConnection(provider);
            StartConnection();
        }

        public override void StartConnection()
        {
            // If FileList is null or empty the folders are used, so FolderList must not be null;
            // an empty FolderList adds no target, matching a provider count of 0.
            if (AppRunner.Settings.FileList != null && AppRunner.Settings.FileList.Count > 0)
            {
                // With five files selected, only the first path is sent, in a one-element array.
                var files = new[] { AppRunner.Settings.FileList[0].FilePath };
                _targetManager.AddNetworkerTarget(files);
            }
            else
            {
                foreach (var folder in AppRunner.Settings.FolderList)
                {
                    // A folder with 6 files becomes a single target whose array holds those 6
                    // paths.
                    _targetManager.AddNetworkerTarget(folder.FilesInFolderDirectory.Select(s => s.FilePath).ToArray());
                }
            }
        }
    }
}
