/*
 * Builds the file-check step for Networker and Netbackup collections, where the user must supply
 * specific ".out" files by name. GetViewModel picks fixed required and optional file-name lists
 * for the collection type and turns each name into a row that starts as not found. It then adds
 * texts and commands and keeps the result in _viewModel. BrowseFiles opens a multi-select dialog
 * and matches chosen files to rows by bare file name. Each new match is marked found and its path
 * is appended to the first folder entry in AppRunner settings. Next is enabled only while every
 * required row is marked found.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using DotNetPLog;
using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility;
using DpackCollector.Utility.Enums;
using DpackCollector.Utility.Helper;

namespace DpackCollector.Services.Windows.Collectors.Shared
{
    public class FileValidationService : BaseModalService
    {
        private              FileValidationController   _controller;
        private              FileValidationViewModel    _viewModel;

        public FileValidationService(FileValidationController controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// Collection types other than Networker and Netbackup get a plain view model, with no
        /// lists built here.
        /// </summary>
        public FileValidationViewModel GetViewModel(CollectionType collectionType)
        {
            FileValidationViewModel viewModel;
            switch (collectionType)
            {
                case CollectionType.Networker:
                    viewModel = GetNetworkerViewModel();
                    break;
                case CollectionType.Netbackup:
                    viewModel = GetNetbackupViewModel();
                    break;
                default:
                    viewModel = new FileValidationViewModel();
                    break;
            }

            viewModel.RequiredFilesTitle = "Required Files*";
            viewModel.OptionalFilesTitle = "Optional Files";
            viewModel.BrowseFilesButtonText = "Browse for Files";
            // Every row from BuildList starts with IsFound false, so for Networker or Netbackup
            // the missing-files sentence is always shown at first.
            viewModel.ParagraphOne = (viewModel.RequiredFilesList.Any(a => !a.IsFound)
                ? "Some required files are missing. To select the files, click \"Browse for Files.\""
                : "") + "You may also upload optional files for more insight.";
            
            viewModel.NextButtonText   = Strings.GetString(Strings.StringIndex.GenericButtonText_Continue);
            viewModel.BackButtonText   = Strings.GetString(Strings.StringIndex.GenericButtonText_Back);
            viewModel.CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel);
            
            viewModel.BackButtonAction   = new RelayCommand(x => _controller.GoBack());
            viewModel.CancelButtonAction = new RelayCommand(x => { AppRunner.ResetCollectorProcess(CollectorRunOutputOptions.None); });
            // The can-execute check reads _viewModel rather than the local, so it always tests the
            // view model most recently built by this service. That field is set just below, before
            // the command can run. For example, with two required Networker files and one found,
            // Count() is 1 and Next stays disabled.
            viewModel.NextButtonAction = new RelayCommand(x => _viewModel.RequiredFilesList.Where(w => !w.IsFound).Count() == 0
                                                              ,x => _controller.GoNext());
            viewModel.BrowseFilesButtonAction = new RelayCommand(x => BrowseFiles());
            
            // BrowseFiles and the Next check both work on this stored instance, so GetViewModel
            // must run before either is used.
            _viewModel = viewModel;
            return viewModel;
        }

        private void GoNext()
        {
            _controller.GoNext();
        }

        private FileValidationViewModel GetNetworkerViewModel()
        {
            return new FileValidationViewModel
            {
                RequiredFilesList = BuildList(GetListOfFilesRequiredNetworker())
               ,OptionalFilesList = BuildList(GetListOfFilesOptionalNetworker())
            };
        }

        private FileValidationViewModel GetNetbackupViewModel()
        {
            return new FileValidationViewModel
            {
                RequiredFilesList = BuildList(GetListOfFilesRequiredNetbackup())
               ,OptionalFilesList = BuildList(GetListOfFilesOptionalNetbackup())
            };
        }

        /// <summary>
        /// One row is produced per name, in the order the name sequence yields them, and an empty
        /// sequence gives an empty collection.
        /// </summary>
        private ObservableCollection<FileValidationListViewModel> BuildList(IEnumerable<string> list)
        {
            var returnList = new ObservableCollection<FileValidationListViewModel>();
            foreach (var item in list)
            {
                var fileValidationListViewModel = new FileValidationListViewModel
                {
                     IsFound          = false
                    ,IsRequired       = false
                    ,FileName         = item
                };
                returnList.Add(fileValidationListViewModel);
            }

            return returnList;
        }

        /// <summary>
        /// Both supported collection types allow only the "out" extension. Any other type gets an
        /// empty list.
        /// </summary>
        private List<string> GetValidFileTypes(CollectionType collectionType)
        {
            var fileTypes = new List<string>();
            switch (collectionType)
            {
                case CollectionType.Networker:
                case CollectionType.Netbackup:
                    fileTypes.Add("out");
                    break;
                
            }
            return fileTypes;
        }

        /// <summary>
        /// Reads AppRunner.Settings.CurrentCollectionType rather than the type passed to
        /// GetViewModel. It also indexes FolderList[0], so settings must hold at least one folder
        /// entry before files are browsed.
        /// </summary>
        private void BrowseFiles()
        {
            var fileTypes = GetValidFileTypes(AppRunner.Settings.CurrentCollectionType);
            var files = UtilityHelper.OpenFileDialog(true, fileTypes);
            // If the dialog returns no files, nothing changes, including the paragraph text.
            if (files.Length > 0)
            {
                foreach (var file in files)
                {
                    // Skips any full path already recorded in the first folder. Choosing the same
                    // file again neither adds a duplicate path nor changes its row.
                    if (!AppRunner.Settings.FolderList[0].FilesInFolderDirectory.Any(a => a.FilePath == file))
                    {
                        // Matching uses only the file name, compared exactly with ==, so
                        // "C:\a\nwquick_set.out" matches the optional row "nwquick_set.out".
                        // Optional rows are checked before required ones. A chosen file whose name
                        // is in neither list is ignored and its path is not stored.
                        // SingleOrDefault is reached only after Any has found a match.
                        if (_viewModel.OptionalFilesList.Any(w => w.FileName == Path.GetFileName(file)))
                        {
                            _viewModel.OptionalFilesList.SingleOrDefault(w => w.FileName == Path.GetFileName(file)).IsFound = true;
                            AppRunner.Settings.FolderList[0].FilesInFolderDirectory.Add(new Files { FilePath = file });
                        }
                        else if (_viewModel.RequiredFilesList.Any(w => w.FileName == Path.GetFileName(file)))
                        {
                            _viewModel.RequiredFilesList.SingleOrDefault(w => w.FileName == Path.GetFileName(file)).IsFound = true;
                            AppRunner.Settings.FolderList[0].FilesInFolderDirectory.Add(new Files { FilePath = file });
                        }
                    }
                }

                // The paragraph changes only once no required row is left unfound. If some are
                // still missing after this pick, the earlier text stays.
                if (!_viewModel.RequiredFilesList.Any(a => !a.IsFound))
                {
                    _viewModel.IsErrored = false;
                    _viewModel.ParagraphOne = "You may also upload optional files for more insight, or click \"Next\" to continue.";
                }
            }
            
        }

        /// <summary>
        /// The list of files we will check for (required).
        /// </summary>
        /// <returns>A list of file names.</returns>
        private IEnumerable<String> GetListOfFilesRequiredNetworker()
        {
            // Networker needs just these two names found before Next is enabled. All other
            // Networker files are optional.
            yield return "nwquick_mminfojobs.out";
            yield return "nwquick_nsradmin.out";
        }

        /// <summary>
        /// The list of files we will check for (optional).
        /// </summary>
        /// <returns>A list of file names.</returns>
        private IEnumerable<String> GetListOfFilesOptionalNetworker()
        {
            yield return "nwquick_date.out";
            yield return "nwquick_timezone.out";
            yield return "nwquick_hostname.out";
            yield return "nwquick_set.out";
            yield return "nwquick_nsrlic.out";
            yield return "nwquick_mminfojobs_long.out";
            yield return "nwquick_mminfomedia.out";
            yield return "nwquick_mminfosummary.out";
            yield return "nwquick_time2.out";
            yield return "nwquick_windowsversion.out";
            yield return "nwquick_scriptVersion.out";
            yield return "nwquick_psversion.out";
        }

        /// <summary>
        /// The list of files we will check for (required).
        /// </summary>
        /// <returns>A list of file names.</returns>
        private IEnumerable<String> GetListOfFilesRequiredNetbackup()
        {
            // Netbackup requires these five names. The names must match the chosen files' names
            // exactly to count as found.
            yield return "quick_date.out";
            yield return "quick_timezone.out";
            yield return "quick_hostname.out";
            yield return "quick_bpconfig.out";
            yield return "quick_bpgetconfig.out";
        }

        /// <summary>
        /// The list of files we will check for (optional).
        /// </summary>
        /// <returns>A list of file names.</returns>
        private IEnumerable<String> GetListOfFilesOptionalNetbackup()
        {
            // Optional Netbackup names only add rows to the optional list. Finding them or not
            // never affects whether Next is enabled.
            yield return "quick_bpminlicense.out";
            yield return "quick_bpretlevel.out";
            yield return "quick_bpstulist.out";
            yield return "quick_bpstulist_go.out";
            yield return "quick_bpclient.out";
            yield return "quick_bpplclients.out";
            yield return "quick_bppllist.out";
            yield return "quick_bppllistl.out";
            yield return "quick_bpimagelist.out";
            yield return "quick_bpimmedial.out";
            yield return "quick_bpmedialist.out";
            yield return "quick_bpmedialistsummary.out";
            yield return "quick_vmquery.out";
            yield return "quick_tpconfig.out";
            yield return "quick_tpconfig_virtualmachines.out";
            yield return "quick_tpconfig_diskarrays.out";
            yield return "quick_vmglob.out";

            yield return "quick_vmpool.out";

            yield return "quick_vmoprcmd.out";

            yield return "quick_vmoprcmd_devconfig.out";

            yield return "quick_nbdevquery_listdp.out";

            yield return "quick_nbdevquery_liststs.out";

            yield return "quick_nbdevquery_listdv_pt.out";

            yield return "quick_nbdevquery_listdv_pt_d.out";

            yield return "quick_nbdevquery_listdv_dd.out";

            yield return "quick_nbdevquery_listdv_dd_d.out";

            yield return "quick_nbdevquery_listdv_pd.out";

            yield return "quick_nbdevquery_listdv_pd_d.out";

            yield return "quick_nbdevquery_listdv_ad.out";

            yield return "quick_nbdevquery_listdv_ad_d.out";

            yield return "quick_nbdevquery_listglobals.out";

            yield return "quick_bpdbjobssummary.out";

            yield return "quick_bpdbjobs.out";

            yield return "quick_nbftconfig_listclients.out";

            yield return "quick_nbftconfig_listservers.out";

            yield return "quick_version.out";

            yield return "quick_time2.out";

            yield return "quick_windowsversion.out";

            yield return "quick_scriptVersion.out";

            yield return "quick_psversion.out";
        }
    }
}
