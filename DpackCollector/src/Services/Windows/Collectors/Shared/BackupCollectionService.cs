/*
 * Builds the view model for the save-package screen and handles its commands. GetViewModel chooses
 * a create-package layout when the status is None, or otherwise a post-run success or failure
 * layout. It then adds the shared labels, the create and browse commands, and a default file name
 * and folder, and stores the model in a field that the handlers read. Create writes the combined
 * path into the runner's settings. It then either registers package targets and moves on, or
 * switches output to Backup, starts the backup and moves on. Skip cleans the manifest, re-enables
 * the other tabs and advances.
 */
using System;

using System.Windows.Forms;
using System.Windows.Media.Imaging;

using DotNetPLog;

using DpackCollector.Controllers.Modals.ErrorControllers;
using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;
using DpackCollector.Utility.Helper;

namespace DpackCollector.Services.Windows.Collectors.Shared
{
    public class BackupCollectionService : BaseModalService
    {
        private BackupCollectionViewModel _viewModel;
        private readonly BackupCollectionController _backupCollectionController;

        /// <summary>
        /// Resolved through the shared singleton on each access; used only to turn the current
        /// collection type into its display text for the default file name.
        /// </summary>
        private CollectionTypeHelper CollectionTypeInstance => SingeltonBase<CollectionTypeHelper>.Instance;

        public BackupCollectionService(BackupCollectionController controller)
        {
            _backupCollectionController = controller;
        }

        /// <summary>
        /// Status None means the package flow; any other status means a finished run, where
        /// Complete shows success and every other value shows failure.
        /// </summary>
        public BackupCollectionViewModel GetViewModel(ProgressStatus status)
        {
            var viewModel = new BackupCollectionViewModel();
            if (status == ProgressStatus.None)
            {
                viewModel = GetCreatePackageViewModel();
            }
            else
            {
                viewModel = GetRunNowViewModel(status);
            }
            // The status is kept on the model because CreateFile later uses it to choose between
            // package creation and backup.
            viewModel.Status = status;
            viewModel.FileSizeText = Strings.GetString(Strings.StringIndex.BackupCollection_FileSize);
            viewModel.FileNameText = Strings.GetString(Strings.StringIndex.BackupCollection_FileName);
            viewModel.SaveFileText = Strings.GetString(Strings.StringIndex.BackupCollection_SaveFile);
            viewModel.BrowseButtonText = Strings.GetString(Strings.StringIndex.BackupCollection_Browse);
            viewModel.LabelNoteText = Strings.GetString(Strings.StringIndex.BackupCollection_Note);
            viewModel.CreateFileButtonText = Strings.GetString(Strings.StringIndex.BackupCollection_CreateFile);
            viewModel.FileSizeText = Strings.GetString(Strings.StringIndex.BackupCollection_FileSize);
            viewModel.FileNameText = Strings.GetString(Strings.StringIndex.BackupCollection_FileName);
            viewModel.SaveFileText = Strings.GetString(Strings.StringIndex.BackupCollection_SaveFile);
            viewModel.BrowseButtonText = Strings.GetString(Strings.StringIndex.BackupCollection_Browse);

            // Reads the stored model at evaluation time, which is the one assigned at the end of
            // this method, and enables Create only while both file name and folder are non-empty.
            Predicate<object> canCreate = x => !string.IsNullOrEmpty(_viewModel.FileName) && !string.IsNullOrEmpty(_viewModel.FilePath);
            Action<object> createFile = x =>
            {
                CreateFile();
            };
            viewModel.CreateFileButtonAction = new RelayCommand(canCreate, createFile);

            Action<object> browseForFolder = x =>
            {
                BrowseForFolder();
            };
            viewModel.BrowseButtonAction = new RelayCommand(browseForFolder);

            viewModel.FileSizeValue = "3.2 GB";
            // Default name is project name, underscore, collection-type display text and the
            // extension; for example, project "Alpha" with display text "Full" gives
            // "Alpha_Full.siokit".
            viewModel.FileName = $"{AppRunner.Settings.ProjectName}_{CollectionTypeInstance.MapEnumToDisplayString(AppRunner.Settings.CurrentCollectionType)}.siokit";
            // The default folder is the application's base directory.
            viewModel.FilePath = AppDomain.CurrentDomain.BaseDirectory;
            _viewModel = viewModel;
            return viewModel;
        }

        /// <summary>
        /// The package-flow layout has a working Back button and blank Skip, header and extra
        /// paragraph texts.
        /// </summary>
        private BackupCollectionViewModel GetCreatePackageViewModel()
        {
            var viewModel = new BackupCollectionViewModel()
            {
                BackButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Back),
                SkipButtonText = "",
                HeaderText = "",
                ParagraphOneText = "Save your SIOKIT",
                ParagraphTwoText = "",
                ParagraphThreeText = ""
            };

            Action<object> onBack = x =>
            {
                _backupCollectionController.GoBack();
            };
            viewModel.BackButtonAction = new RelayCommand(onBack);

            return viewModel;
        }

        /// <summary>
        /// The post-run layout offers Skip instead of Back; the Complete check picks the header,
        /// paragraphs and icon.
        /// </summary>
        private BackupCollectionViewModel GetRunNowViewModel(ProgressStatus status)
        {
            var viewModel = new BackupCollectionViewModel() { LabelNoteText = Strings.GetString(Strings.StringIndex.BackupCollection_Note), SkipButtonText = Strings.GetString(Strings.StringIndex.BackupCollection_Skip), BackButtonText = "" };
            Action<object> skipAction = x =>
            {
                Skip();
            };
            viewModel.SkipButtonAction = new RelayCommand(skipAction);
            if (status == ProgressStatus.Complete)
            {
                viewModel.HeaderText = Strings.GetString(Strings.StringIndex.BackupCollection_Success);
                viewModel.ParagraphOneText = Strings.GetString(Strings.StringIndex.BackupCollection_ParagraphOne);
                viewModel.StatusIcon = new BitmapImage(new Uri($@"pack://application:,,,/DpackCollector;component/Resources/SuccessIconSmall.png"));
            }
            else
            {
                viewModel.HeaderText = Strings.GetString(Strings.StringIndex.BackupCollection_UploadNow_Failure);
                viewModel.ParagraphOneText = Strings.GetString(Strings.StringIndex.BackupCollection_UploadNow_ParagraphOneFailure);
                viewModel.ParagraphTwoText = Strings.GetString(Strings.StringIndex.BackupCollection_UploadNow_ParagraphTwoFailure);
                viewModel.ParagraphThreeText = Strings.GetString(Strings.StringIndex.BackupCollection_UploadNow_ParagraphThreeFailure);
                viewModel.StatusIcon = new BitmapImage(new Uri($@"pack://application:,,,/DpackCollector;component/Resources/FailureIconSmall.png"));
            }
            return viewModel;
        }

        private void BrowseForFolder()
        {
            // A null or empty result is taken as a cancelled dialog and leaves the current folder
            // unchanged.
            var result = UtilityHelper.OpenFolderDialog(_viewModel.FilePath);
            if (!string.IsNullOrEmpty(result))
            {
                ApplySelectedFolder(result);
            }
        }
        private void ApplySelectedFolder(string path)
        {
            // A path that is not an existing directory opens an error modal and keeps the previous
            // folder.
            var exists = System.IO.Directory.Exists(path);
            if (!exists)
            {
                var unhandledExceptionController = new UnhandledExceptionController(Strings.GetString(Strings.StringIndex.FolderNotFoundLabel), Strings.GetString(Strings.StringIndex.FolderNotFoundMessage), false, false);
                unhandledExceptionController.OpenModal();
                return;
            }

            _viewModel.FilePath = path;
        }

        private void CreateFile()
        {
            // The extension check is case-sensitive, so "Alpha" becomes "Alpha.siokit" but
            // "Alpha.SIOKIT" becomes "Alpha.SIOKIT.siokit".
            if (!_viewModel.FileName.EndsWith(".siokit"))
            {
                _viewModel.FileName += ".siokit";
            }

            // The full target path is stored in settings before either branch, so package creation
            // and backup both read the same location.
            AppRunner.Settings.SIOKITName = System.IO.Path.Combine(_viewModel.FilePath, _viewModel.FileName);

            if (_viewModel.Status == ProgressStatus.None)
            {
                // Package flow: registers package targets, then advances, passing on the setting
                // for performance collection.
                AppRunner.AddTargets(CollectorRunOutputOptions.CreatePackage);
                _backupCollectionController.GoNext(AppRunner.Settings.WithPerformanceCollection);
                return;
            }
            else
            {
                // Setting the output to Backup also makes progress updates count the run as not
                // live, so the progress modal shows package headers during the backup.
                AppRunner.Settings.OutputOption = CollectorRunOutputOptions.Backup;
                AppRunner.Settings.BackingUp = true;
                AppRunner.BackupData();
                _backupCollectionController.GoNext(false);
            }
        }

        private void Skip()
        {
            // Skipping writes no file: it cleans the manifest, re-enables the other tabs and
            // advances with true, whereas the backup branch advances with false.
            UtilityHelper.CleanManifest();
            AppRunner.EnableNonSelectedTabs();
            _backupCollectionController.GoNext(true);
        }
    }
}
