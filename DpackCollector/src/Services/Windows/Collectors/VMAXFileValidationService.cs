/*
 * Builds the file validation screen for the selected array family and turns the user's choice into
 * the file list used afterwards. GetViewModel calls one of two builders depending on
 * AppRunner.Settings.IsLegacy, then fills the shared text, starts an empty result collection and
 * wires the buttons. Next is enabled only once a result group and at least one file inside it are
 * selected. GoNext then replaces the files in the first folder of AppRunner.Settings.FolderList
 * with the selected file paths. Back clears the results and resets the file type choice before
 * returning.
 */
using System.Collections.ObjectModel;
using System.Linq;
using DotNetPLog;
using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Models.Commands;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Services.Windows.Collectors
{
    public class VMAXFileValidationService : BaseModalService
    {
        private VMAXFileValidationController _vmaxFileValidationController;

        public VMAXFileValidationService(VMAXFileValidationController controller)
        {
            _vmaxFileValidationController = controller;
        }

        public VMAXFileValidationViewModel GetViewModel()
        {
            VMAXFileValidationViewModel viewModel = new VMAXFileValidationViewModel();

            // Both families start from an empty view model; the file type radio buttons, with type
            // one checked, are set below for either.
            if (AppRunner.Settings.IsLegacy)
            {
                viewModel = GetVMAX1_2ViewModel();
            }
            else
            {
                viewModel = GetVMAX3ViewModel();
            }

            // Everything from here on is shared by both families, so any value a family builder
            // set for these properties is replaced.
            viewModel.HeaderText = Strings.GetString(Strings.StringIndex.VMAXFileValidation_Header);
            viewModel.ParagraphOneText = Strings.GetString(Strings.StringIndex.VMAXFileValidation_ParagraphOneText);
            viewModel.FileTypeOneRadioButtonText = Strings.GetString(Strings.StringIndex.VMAXFileValidation_FileTypeOneRadioButtonText);
            viewModel.FileTypeTwoRadioButtonText = Strings.GetString(Strings.StringIndex.VMAXFileValidation_FileTypeTwoRadioButtonText);
            viewModel.IsFileTypeOneChecked = true;
            viewModel.ColumnOneText = Strings.GetString(Strings.StringIndex.VMAXFileValidation_TelemetryFileName);
            viewModel.ColumnTwoText = Strings.GetString(Strings.StringIndex.VMAXFileValidation_SymId);
            viewModel.ColumnThreeText = Strings.GetString(Strings.StringIndex.VMAXFileValidation_SolutionsEnablerDBFile);
            viewModel.YesText = Strings.GetString(Strings.StringIndex.GenericButtonText_Yes);
            viewModel.NoText = Strings.GetString(Strings.StringIndex.GenericButtonText_No);
            viewModel.BackButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Back);
            viewModel.CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel);
            viewModel.NextButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Next);
            viewModel.FileResults = new ObservableCollection<VMAXFileValidationResultViewModel>();

            viewModel.BackButtonAction = new RelayCommand(x => GoBack(viewModel));
            viewModel.CancelButtonAction = new RelayCommand(x => AppRunner.ResetCollectorProcess(CollectorRunOutputOptions.None));
            // The check needs one group that is selected and that also contains a selected file; a
            // selected file inside an unselected group does not count.
            viewModel.NextButtonAction = new RelayCommand(
                x => viewModel.FileResults != null && viewModel.FileResults.Any(a => a.IsSelected && a.Files.Any(ai => ai.IsSelected)),
                x => GoNext(viewModel));

            return viewModel;
        }

        private VMAXFileValidationViewModel GetVMAX1_2ViewModel()
        {
            VMAXFileValidationViewModel viewModel = new VMAXFileValidationViewModel 
            {

            };

            return viewModel;
        }

        private VMAXFileValidationViewModel GetVMAX3ViewModel()
        {
            VMAXFileValidationViewModel viewModel = new VMAXFileValidationViewModel
            {
            };

            return viewModel;
        }

        /// <summary>
        /// After this reset, returning to the same view model shows no results and has file type
        /// one checked.
        /// </summary>
        private void GoBack(VMAXFileValidationViewModel viewModel)
        {
            viewModel.FileResults.Clear();
            viewModel.IsFileTypeOneChecked = true;
            _vmaxFileValidationController.GoBack();
        }

        /// <summary>
        /// Expects FolderList to hold at least one folder; only the first folder is written.
        /// </summary>
        private void GoNext(VMAXFileValidationViewModel viewModel)
        {
            var folderList = AppRunner.Settings.FolderList;
            // Existing files are cleared first, so the folder ends up holding only this selection,
            // and repeated Next clicks do not add duplicates.
            folderList[0].FilesInFolderDirectory.Clear();
            // If several groups are selected, only the first in collection order is used. For
            // example, with group A selected (two of three files selected) and group B selected,
            // only A's two paths are copied.
            var selectedFileType = viewModel.FileResults.Where(w => w.IsSelected).FirstOrDefault();
            foreach (var file in selectedFileType.Files.Where(w => w.IsSelected))
            {
                folderList[0].FilesInFolderDirectory.Add(new Models.ViewModels.Collectors.Files { FilePath = file.FilePath });
            }

            _vmaxFileValidationController.GoNext(false, null);
        }
    }
}
