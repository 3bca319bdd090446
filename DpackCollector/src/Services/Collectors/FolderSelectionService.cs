/*
 * Builds and runs the folder-selection step of a collection. GetViewModel picks the per-type
 * texts, wires the button commands and stores the result in _viewModel, which every later handler
 * reads, so it must run before any command fires. A folder from the dialog or from the typed
 * CurrentFolderPath goes through ApplySelectedFolder, ProcessSelectedFolder and
 * UpdateSelectedFolder: the directory is checked, files are matched by prefix and extension, a
 * count label is set, and the entry is added to or replaces one in FolderAttribs. GoNextStep
 * copies those entries, filtered to the checked file type, into AppRunner.Settings.FolderList and
 * advances the controller.
 */
using DotNetPLog;
using DpackCollector.Controllers.Modals.ErrorControllers;
using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;
using DpackCollector.Utility.Helper;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;
using System.Windows.Forms;
using DpackCollector.Properties;

namespace DpackCollector.Services.Collectors
{
    /// <summary>
    /// Service behind one folder-selection panel; the controller supplies navigation (GoBack,
    /// GoNext) and the list box that is refreshed after each change.
    /// </summary>
    public class FolderSelectionService : BaseModalService
    {
        private FolderSelectionController _folderSelectionController;
        /// <summary>
        /// The model last returned by GetViewModel; all handlers below read and change this same
        /// instance, so a second GetViewModel call redirects them to the new model.
        /// </summary>
        private FolderSelectionViewModel _viewModel;

        public FolderSelectionService(FolderSelectionController controller)
        {
            _folderSelectionController = controller;
        }
        /// <summary>
        /// This function builds and stores the view model
        /// </summary>
        /// <param name="type">this is the current target collection type</param>
        /// <returns></returns>
        public FolderSelectionViewModel GetViewModel(CollectionType type, bool isLegacy = false)
        {
            // Types without a case here, such as DataDomain, keep this blank model with no header
            // or paragraph texts; isLegacy only changes the result for VMAX.
            FolderSelectionViewModel viewModel = new FolderSelectionViewModel();
            switch(type)
            {
                case CollectionType.ClariionVNX:
                    viewModel = GetClariionVNXViewModel();
                    break;
                case CollectionType.VMAX:
                    viewModel = GetVMAXViewModel(isLegacy);
                    break;
                case CollectionType.Networker:
                    viewModel = GetNetworkerViewModel();
                    break;
                case CollectionType.DataDomain:
                    break;
                case CollectionType.Netbackup:
                    viewModel = GetNetbackupViewModel();
                    break;
                case CollectionType.TSM:
                    viewModel = GetTSMViewModel();
                    break;
            }
            // These are needed for all types
            viewModel.SelectFolderButtonText = Strings.GetString(Strings.StringIndex.FolderSelection_SelectFolder);
            viewModel.ApplyFolderButtonText = Strings.GetString(Strings.StringIndex.FolderSelection_AddPath);
            viewModel.CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel);
            viewModel.NextButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Next);
            // A new empty list on every call, so rebuilding the view model starts with no folders
            // listed.
            viewModel.FolderAttribs = new ObservableCollection<FolderAttribs>();
            viewModel.CurrentFolderPath = "";
            // Worked out once and captured by both command conditions below.
            bool multipleFolders = CanSelectMultipleFolders(type);
            // The first delegate is the enable condition, the second the action; for a
            // single-folder type such as VMAX the button disables once one folder is listed.
            viewModel.SelectFolderButtonAction = new RelayCommand(x =>
                {
                    return (viewModel.FolderAttribs.Count < 1 || multipleFolders == true);
                },
                x => FolderSelection());
            // Apply also needs a typed path, and goes through the same ApplySelectedFolder path as
            // a folder picked in the dialog.
            viewModel.ApplyFolderButtonAction = new RelayCommand(x =>
                {
                    return (!string.IsNullOrEmpty(viewModel.CurrentFolderPath) && (viewModel.FolderAttribs.Count < 1 || multipleFolders == true));
                },
                x => ApplySelectedFolder(viewModel.CurrentFolderPath));
            // Back is enabled only when the type's model set BackButtonText; the ClariionVNX model
            // never sets it, so that type has no back step.
            viewModel.BackButtonAction = new RelayCommand(x => !string.IsNullOrEmpty(viewModel.BackButtonText),
                _ => _folderSelectionController.GoBack());
            viewModel.CancelButtonAction = new RelayCommand(_ => AppRunner.ResetCollectorProcess());
            // Next needs at least one listed folder holding a matching file; folders with zero
            // files are never added, so in practice any listed folder enables it.
            viewModel.NextButtonAction = new RelayCommand(x => viewModel.FolderAttribs.Where(w => w.TotalFileCount > 0).ToList().Count > 0,
                _ => GoNextStep(viewModel));

            _viewModel = viewModel;
            return viewModel;
        }
        /// <summary>
        /// Only this type sets MultiFileTypes and FileTypeOne/FileTypeTwo; those two values drive
        /// the NAR/NAZ choice in ProcessSelectedFolder, UpdateSelectedFolder and GoNextStep, while
        /// every other type leaves FileTypeOne null and skips that logic.
        /// </summary>
        private FolderSelectionViewModel GetClariionVNXViewModel()
        {
            return new FolderSelectionViewModel()
            {
                HeaderText = Strings.GetString(Strings.StringIndex.FolderSelection_HeaderGeneral),
                ParagraphOneText = Strings.GetString(Strings.StringIndex.FolderSelection_Instructions1ClariionVNX),
                ParagraphTwoAText = Strings.GetString(Strings.StringIndex.FolderSelection_Instructions2ClariionVNX),
                ParagraphThreeText = string.Format(Strings.GetString(Strings.StringIndex.FolderSelection_Instructions3ClariionVNX),
                  @"https://support.collector.example/hc/en-us/articles/115012592208"),
                CurrentType = CollectionType.ClariionVNX,
                MultiFileTypes = true,
                FileTypeOne = "NAR",
                FileTypeTwo = "NAZ"
            };
        }

        /// <summary>
        /// Legacy and current variants share CurrentType VMAX and differ by IsLegacy, which later
        /// picks the file extensions and the count label.
        /// </summary>
        private FolderSelectionViewModel GetVMAXViewModel(bool isLegacy = false)
        {
            if (isLegacy)
            {
                return GetVMAXLegacyViewModel();
            }
            return GetVMAX3ViewModel();
        }

        private FolderSelectionViewModel GetVMAXLegacyViewModel()
        {

            FolderSelectionViewModel vm = new FolderSelectionViewModel()
            {
                HeaderText = Strings.GetString(Strings.StringIndex.FolderSelection_HeaderVMAXLegacy),
                ParagraphOneText = string.Format(Strings.GetString(Strings.StringIndex.DmxFolderSelectionOne),
                     @"https://support.collector.example/hc/en-us/articles/115012592148"),
                ParagraphTwoAText = Strings.GetString(Strings.StringIndex.FolderSelection_Instructions1VMAXLegacy),
                ParagraphTwoBText = Strings.GetString(Strings.StringIndex.FolderSelection_Instructions2VMAXLegacy),
                BackButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Back),
                CurrentType = CollectionType.VMAX,
                IsLegacy = true
            };
            return vm;
        }

        private FolderSelectionViewModel GetVMAX3ViewModel()
        {
            FolderSelectionViewModel vm = new FolderSelectionViewModel()
            {
                HeaderText = Strings.GetString(Strings.StringIndex.FolderSelection_HeaderVMAX3),
                ParagraphOneText = string.Format(Strings.GetString(Strings.StringIndex.DmxFolderSelectionOne),
                     @"https://support.collector.example/hc/en-us/articles/115012592148"),
                ParagraphTwoAText = Strings.GetString(Strings.StringIndex.FolderSelection_Instructions1VMAX3),
                ParagraphTwoBText = Strings.GetString(Strings.StringIndex.FolderSelection_Instructions2VMAX3),
                BackButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Back),
                CurrentType = CollectionType.VMAX,
                IsLegacy = false
            };
            return vm;
        }
        private FolderSelectionViewModel GetNetworkerViewModel()
        {
            FolderSelectionViewModel vm = new FolderSelectionViewModel()
            {
                HeaderText = Strings.GetString(Strings.StringIndex.FolderSelection_HeaderGeneral),
                ParagraphOneText = Strings.GetString(Strings.StringIndex.FolderSelection_InstructionsGeneral),
                ParagraphTwoAText = string.Format(Strings.GetString(Strings.StringIndex.FolderSelection_InstructionsNetworker),
                    @"https://support.collector.example/hc/en-us/articles/115012592228"),
                BackButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Back),
                CurrentType = CollectionType.Networker
            };
            return vm;
        }
        private FolderSelectionViewModel GetNetbackupViewModel()
        {
            FolderSelectionViewModel vm = new FolderSelectionViewModel()
            {
                HeaderText = Strings.GetString(Strings.StringIndex.FolderSelection_HeaderGeneral),
                ParagraphOneText = Strings.GetString(Strings.StringIndex.FolderSelection_InstructionsGeneral),
                ParagraphTwoAText = string.Format(Strings.GetString(Strings.StringIndex.FolderSelection_InstructionsNetbackup),
                    @"https://support.collector.example/hc/en-us/articles/360004137374"),
                BackButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Back),
                CurrentType = CollectionType.Netbackup
            };
            return vm;
        }

        private FolderSelectionViewModel GetTSMViewModel()
        {
            FolderSelectionViewModel vm = new FolderSelectionViewModel()
            {
                HeaderText = Strings.GetString(Strings.StringIndex.FolderSelection_HeaderGeneral),
                ParagraphOneText = Strings.GetString(Strings.StringIndex.FolderSelection_InstructionsGeneral),
                ParagraphTwoAText = string.Format(Strings.GetString(Strings.StringIndex.FolderSelection_InstructionsTsm),
                    @"https://support.collector.example/hc/en-us/articles/360006447893"),
                BackButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Back),
                CurrentType = CollectionType.TSM
            };
            return vm;
        }

        /// <summary>
        /// Gates the Select and Apply buttons; types not listed fall to true.
        /// </summary>
        private bool CanSelectMultipleFolders(CollectionType type)
        {
            switch(type)
            {
                case CollectionType.VMAX:
                case CollectionType.ClariionVNX:
                    // clariion and vmax only use on directory, because nar and naz files go in the same folder
                    return false;
                case CollectionType.Networker:
                case CollectionType.Netbackup:
                case CollectionType.DataDomain:
                case CollectionType.TSM:
                default:
                    return true;
            }
        }

        /// <summary>
        /// Extensions are compared case-insensitively in GetFilesInDirectory; the empty-string
        /// entry for unlisted types makes that filter accept every file.
        /// </summary>
        private string[] GetValidFileTypes(CollectionType type, bool isLegacy)
        {
            switch (type)
            {
                case CollectionType.ClariionVNX:
                    return new string[] { ".nar", ".naz" };
                case CollectionType.VMAX:
                    if (isLegacy)
                    {
                        // Compressed variants are listed as two-part extensions, which
                        // GetFilesInDirectory matches through its second check.
                        return new string[] { ".ttp", ".ttp.gz", ".btp", ".btp.gz" };
                    }
                    return new string[] { ".dcf.gz" };
                case CollectionType.Networker:
                case CollectionType.Netbackup:
                case CollectionType.TSM:
                    return new string[] { ".out" };
                default:
                    return new string[] { "" };
            }
        }

        /// <summary>
        /// Only these two types reject a folder that has subdirectories; the file search never
        /// descends into them either way.
        /// </summary>
        private bool CanHaveChildDirectories(CollectionType type)
        {
            switch (type)
            {
                case CollectionType.Networker:
                case CollectionType.Netbackup:
                return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Glob prefixes for the file search; GetFilesInDirectory appends ".*", so "nwquick_*"
        /// becomes the pattern "nwquick_*.*" and the default "*" becomes "*.*".
        /// </summary>
        private string GetValidFilePrefix(CollectionType type)
        {
            switch (type)
            {
                case CollectionType.Netbackup:
                    return "quick_*";
                case CollectionType.Networker:
                    return "nwquick_*";
                case CollectionType.TSM:
                    return "LO_TSM_*";
                default:
                    return "*";

            }
        }

        /// <summary>
        /// This function executes the folder select
        /// </summary>
        private void FolderSelection()
        {
            // An empty or null result from the dialog is ignored, so nothing changes when no
            // folder comes back.
            string path = UtilityHelper.OpenFolderDialog("");
            if (!string.IsNullOrEmpty(path))
            {
                ApplySelectedFolder(path);
            }
        }

        /// <summary>
        /// Returns all the files in a given director, checking against file types
        /// </summary>
        /// <param name="path"></param>
        /// <param name="fileTypes"></param>
        /// <returns></returns>
        private List<string> GetFilesInDirectory(string path, string[] fileTypes, string filePrefix)
        {
            // A file passes if its last extension or its last two extensions are listed: for
            // "a.dcf.gz" the first check sees ".gz", the second builds ".dcf" + ".gz" = ".dcf.gz"
            // and matches; a listed "" lets every file through.
            return Directory.GetFiles(path, string.Format("{0}.*", filePrefix), SearchOption.TopDirectoryOnly)
                .Where(s => fileTypes.Contains(Path.GetExtension(s), StringComparer.OrdinalIgnoreCase) ||
                            fileTypes.Contains(Path.GetExtension(Path.GetFileNameWithoutExtension(s)) + Path.GetExtension(s), StringComparer.OrdinalIgnoreCase) ||
                            fileTypes.Contains("")).ToList();
        }

        /// <summary>
        /// Removes a selected folder from the folder listing.
        /// </summary>
        /// <param name="folder"></param>
        private void RemoveSelectedFolder(object folder)
        {
            // The command parameter must be the FolderAttribs entry itself; any other type makes
            // the cast throw.
            _viewModel.FolderAttribs.Remove((FolderAttribs)folder);
            _folderSelectionController.Panel.lsbFolder.Items.Refresh();
        }

        /// <summary>
        /// Executes the core helper function to set the collector's data and run the collection.
        /// </summary>
        /// <param name="viewModel"></param>
        private void GoNextStep(FolderSelectionViewModel viewModel)
        {
            // Each entry is copied; when FileTypeOne is set, only files ending in the checked type
            // are kept, e.g. a folder with 3 NAR and 2 NAZ files and type one checked passes 3
            // files on. With FileTypeOne null all files pass.
            AppRunner.Settings.FolderList = new ObservableCollection<FolderAttribs>(viewModel.FolderAttribs.Select(s => new FolderAttribs
            {
                FileCountString = s.FileCountString,
                FilesInFolderDirectory = new List<Files>(s.FilesInFolderDirectory.Where(w => _viewModel.FileTypeOne == null || w.FilePath.EndsWith(s.IsFileTypeOneChecked ? _viewModel.FileTypeOne : _viewModel.FileTypeTwo, StringComparison.InvariantCultureIgnoreCase)).Select(fi => fi)),
                FolderPath = s.FolderPath,
                RemoveButtonAction = s.RemoveButtonAction,
                RemoveButtonText = s.RemoveButtonText
            }));
            // The copied list must be in Settings before GoNext runs.
            _folderSelectionController.GoNext();
        }

        /// <summary>
        /// Processes a selected folder 
        /// </summary>
        /// <param name="path"></param>
        private void ApplySelectedFolder(string path)
        {
            // Shows an error modal and stops for a path that is not an existing directory, which
            // mainly guards typed paths.
            bool isDirectory = Directory.Exists(path);
            if (!isDirectory)
            {
                UnhandledExceptionController unhandledException = new UnhandledExceptionController(
                Strings.GetString(Strings.StringIndex.FolderSelection_FolderPathErrorHeader),
                Strings.GetString(Strings.StringIndex.FolderSelection_FolderPathErrorMessage), false, false);
                unhandledException.OpenModal();
                return;
            }

            ProcessSelectedFolder(path);
        }

        /// <summary>
        /// This function processes the selected folder from the user
        /// </summary>
        /// <param name="path"></param>
        private void ProcessSelectedFolder(string path)
        {
            // Empty input leaves the list unchanged and, because of this early return,
            // CurrentFolderPath is not cleared either.
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            if (!CanHaveChildDirectories(_viewModel.CurrentType))
            {
                // Any subdirectory rejects the whole folder with an error modal, before any
                // settings are saved.
                if (Directory.GetDirectories(path).Count() > 0)
                {
                    UnhandledExceptionController unhandledException = new UnhandledExceptionController(
                       Strings.GetString(Strings.StringIndex.FolderSelection_SubdirectoriesErrorHeader),
                       Strings.GetString(Strings.StringIndex.FolderSelection_SubdirectoriesErrorMessage), false, false);
                    unhandledException.OpenModal();
                    return;
                }
            }
            // The path is saved as the previous folder even if it later turns out to hold no
            // matching files.
            Settings.Default.PreviousFolder = path;
            Settings.Default.Save();
            //Process the collection setup
            FolderAttribs folder = new FolderAttribs();
            folder.FolderPath = path;
            // Starts with type one selected; it is switched off below when no file of that type is
            // present.
            folder.IsFileTypeOneChecked = true;
            var fileTypes = GetValidFileTypes(_viewModel.CurrentType, _viewModel.IsLegacy);
            string prefix = GetValidFilePrefix(_viewModel.CurrentType);
            folder.FilesInFolderDirectory = GetFilesInDirectory(path, fileTypes, prefix)
                .Select(s => new Files()
                {
                    FilePath = s,
                }).ToList();
            // A folder with no matching files is reported to AppRunner and never added to the
            // list.
            if (folder.TotalFileCount < 1)
            {
                AppRunner.NoFilesDetected(path);
            }
            else
            {
                if (_viewModel.FileTypeOne != null)
                {
                    // For a NAZ-only folder this clears the check, so the count label and
                    // GoNextStep use FileTypeTwo instead.
                    if (folder.FilesInFolderDirectory.Where(w => w.FilePath.EndsWith(_viewModel.FileTypeOne, StringComparison.InvariantCultureIgnoreCase)).Count() == 0)
                    {
                        folder.IsFileTypeOneChecked = false;
                    }
                }
                UpdateSelectedFolder(folder);
            }
            // Runs after both outcomes, clearing the typed path, which disables Apply, and
            // redrawing the list box.
            _viewModel.CurrentFolderPath = "";
            _folderSelectionController.Panel.lsbFolder.Items.Refresh();
        }

        /// <summary>
        /// Adds the currently selected folder to the view model.
        /// </summary>
        /// <param name="folder"></param>
        private void UpdateSelectedFolder(FolderAttribs folder)
        {
            // Each entry gets its own remove command; the list box passes the entry back as the
            // parameter RemoveSelectedFolder casts.
            folder.RemoveButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Remove);
            folder.RemoveButtonAction = new RelayCommand(param => RemoveSelectedFolder(param));
            if (_viewModel.FileTypeOne != null)
            {
                bool hasFileOne = folder.FilesInFolderDirectory.Where(s => s.FilePath.EndsWith(_viewModel.FileTypeOne, StringComparison.InvariantCultureIgnoreCase)).Count() > 0;
                bool hasFileTwo = folder.FilesInFolderDirectory.Where(s => s.FilePath.EndsWith(_viewModel.FileTypeTwo, StringComparison.InvariantCultureIgnoreCase)).Count() > 0;
                // The type toggle is shown only when the model allows two types and the folder
                // holds both; with only one present the choice was already fixed in
                // ProcessSelectedFolder.
                folder.ShowMultiFileTypes = _viewModel.MultiFileTypes && hasFileOne && hasFileTwo;
            }
            // Only the listed types add the folder through FolderProcess; a type with no case here
            // returns with nothing added.
            switch (_viewModel.CurrentType)
            {
                case CollectionType.ClariionVNX:
                    FolderProcess(folder);
                    if (folder.ShowMultiFileTypes)
                    {
                        // Counts each type separately, e.g. 3 NAR and 2 NAZ files give "3 NAR
                        // Files, 2 NAZ Files".
                        folder.FileCountString = string.Format("{0} NAR Files, {1} NAZ Files",
                            folder.FilesInFolderDirectory.Where(w => w.FilePath.EndsWith(_viewModel.FileTypeOne, StringComparison.InvariantCultureIgnoreCase)).Count(),
                            folder.FilesInFolderDirectory.Where(w => w.FilePath.EndsWith(_viewModel.FileTypeTwo, StringComparison.InvariantCultureIgnoreCase)).Count());
                    }
                    else
                    {
                        // With a single type present TotalFileCount is the count of that type,
                        // labelled NAR or NAZ by the check set earlier.
                        if (folder.IsFileTypeOneChecked)
                        {
                            folder.FileCountString = string.Format(Strings.GetString(Strings.StringIndex.FolderSelection_FileCountClariionVNX), folder.TotalFileCount);
                        }
                        else
                        {
                            folder.FileCountString = string.Format("{0} NAZ Files", folder.TotalFileCount);
                        }
                    }
                    break;
                case CollectionType.VMAX:
                    FolderProcess(folder);
                    if (_viewModel.IsLegacy)
                    {
                        folder.FileCountString = string.Format(Strings.GetString(Strings.StringIndex.FolderSelection_FileCountVMAXLegacy), folder.TotalFileCount);
                    }
                    else
                    {
                        folder.FileCountString = string.Format(Strings.GetString(Strings.StringIndex.FolderSelection_FileCountVMAX3), folder.TotalFileCount);
                    }
                    break;
                case CollectionType.Networker:
                case CollectionType.Netbackup:
                case CollectionType.TSM:
                    FolderProcess(folder);
                    folder.FileCountString = string.Format(Strings.GetString(Strings.StringIndex.FolderSelection_FileCountGeneral), folder.TotalFileCount);
                    break;
            }
        }

        private void FolderProcess(FolderAttribs folder)
        {
            // For a single-folder type the new folder replaces the one already listed instead of
            // being added beside it; otherwise it is appended.
            if (!FolderSelectionHelper.CanHaveMultipleFolders(_viewModel.CurrentType) && _viewModel.FolderAttribs.Count > 0)
            {
                _viewModel.FolderAttribs[0] = folder;
            }
            else
            {
                _viewModel.FolderAttribs.Add(folder);
            }
        }
    }

}
