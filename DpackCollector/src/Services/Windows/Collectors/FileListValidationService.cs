/*
 * Builds the view model for the file list validation step: localized header, paragraph, label and
 * button text, an empty list for invalid files, and three button commands. Back clears the folder
 * list in AppRunner.Settings and returns through the controller. Cancel resets the collector run
 * with no output. Next asks the controller to move forward, but only while the first stored folder
 * holds at least one file.
 */
using System.Collections.ObjectModel;
using DotNetPLog;
using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Models.Commands;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;
using Strings = DotNetPLog.Strings;

namespace DpackCollector.Services.Windows.Collectors
{
    public class FileListValidationService : BaseModalService
    {
        private FileListValidationController _controller;

        public FileListValidationService(FileListValidationController controller)
        {
            _controller = controller;
        }

        public FileListValidationViewModel GetViewModel()
        {
            FileListValidationViewModel viewModel = new FileListValidationViewModel()
            {
                // Headers
                ValidFileCountFormatted = Strings.GetString(Strings.StringIndex.FileListValidation_InvalidFilesDisplay),

                // Paragraphs
                ParagraphOne = string.Format(
                    Strings.GetString(Strings.StringIndex.FileListValidation_ParagraphOne),
                    "https://support.example/hc/en-us/categories/115002378028-CLARiiON-VNX"),

                // Labels
                InvalidFilesLabel = Strings.GetString(Strings.StringIndex.FileListValidation_InvalidFilesLabel),

                // Buttons
                BackButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Back),
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel),
                NextButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Next)
            };

            viewModel.InvalidFileList = new ObservableCollection<string>();

            viewModel.BackButtonAction = new RelayCommand(x => GoBack());
            viewModel.CancelButtonAction = new RelayCommand(x => {
                AppRunner.ResetCollectorProcess(CollectorRunOutputOptions.None);
            });
            // Next is enabled only when FolderList is non-null, has at least one entry, and that
            // first entry holds at least one file; other folders in the list are not checked, so
            // files in a second folder alone cannot enable the button.
            viewModel.NextButtonAction = new RelayCommand(
                x => AppRunner.Settings.FolderList != null && AppRunner.Settings.FolderList.Count > 0 && AppRunner.Settings.FolderList[0].FilesInFolderDirectory.Count > 0,
                x => _controller.GoNext(false, null));

            return viewModel;
        }

        private void GoBack()
        {
            // Clearing before navigating back means the earlier step starts with no folders, and
            // Next here stays disabled until a folder with files is stored again.
            AppRunner.Settings.FolderList.Clear();
            _controller.GoBack();
        }
    }
}
