/*
 * Drives the page that picks a siokit file and uploads it under a project name. Browse fills in
 * the path and the shown file name, and clear empties both. Upload calls AppRunner.StartUpload
 * with the path and the panel's project name, then moves the controller to the next step.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controllers.Windows.MainMenu;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Windows.MainMenu;
using DpackCollector.Utility.Helper;
using DotNetPLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DpackCollector.Services.Modals.Base;

namespace DpackCollector.Services.Windows.MainMenu
{
    public class UploadSelectSiokitService : BaseModalService
    {
        private UploadSelectSiokitController _controller;

        public UploadSelectSiokitService(UploadSelectSiokitController controller)
        {
            _controller = controller;
        }

        public UploadSelectSiokitViewModel GetViewModel()
        {
            UploadSelectSiokitViewModel viewModel = new UploadSelectSiokitViewModel
            {
                UploadTitle = Strings.GetString(Strings.StringIndex.UploadSelectSiokit_Title),
                UploadParagraphOne = Strings.GetString(Strings.StringIndex.UploadSelectSiokit_Instructions),
                UploadBrowseButtonText = Strings.GetString(Strings.StringIndex.Generic_BrowseText),
                UploadUploadButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Upload),
                IokitName = "",
                HeaderText = Strings.GetString(Strings.StringIndex.UploadSelectSiokit_Header),
                HintText = Strings.GetString(Strings.StringIndex.Input_Window_DefaultConstraint)
            };

            viewModel.BrowseForIokit = new RelayCommand(x => SelectIokit(viewModel));
            // Upload is enabled only when a file has been chosen and the project name box on the
            // controller's panel is not empty. The box is read directly, not through the view
            // model.
            viewModel.UploadIokit = new RelayCommand(
                x => !String.IsNullOrEmpty(viewModel.IokitPath) && !String.IsNullOrEmpty(_controller.Panel.txxProjectName.Text), 
                x => GoToNext(viewModel));
            // Clear is enabled only while a path is set.
            viewModel.ClearIokitSaved = new RelayCommand(x => !String.IsNullOrEmpty(viewModel.IokitPath), x => GetRidOfSavedIokit(viewModel));
            return viewModel;
        }

        private void SelectIokit(UploadSelectSiokitViewModel viewModel)
        {
            List<string> filter = new List<string>(); filter.Add("siokit");

            // Only the first returned path is used; an empty array leaves the current selection
            // unchanged.
            var iokitFile = UtilityHelper.OpenFileDialog(false, filter, "*");
            if (iokitFile.Length > 0)
            {
                viewModel.IokitPath = iokitFile[0];
                // IokitName holds just the file name for display, while IokitPath keeps the full
                // path used for the upload.
                viewModel.IokitName = Path.GetFileName(viewModel.IokitPath);
            }
        }

        private void GetRidOfSavedIokit(UploadSelectSiokitViewModel viewModel)
        {
            viewModel.IokitName = "";
            viewModel.IokitPath = "";
        }

        private void GoToNext(UploadSelectSiokitViewModel viewModel)
        {
            // The upload starts first, and only then does GoNext move the controller on.
            AppRunner.StartUpload(viewModel.IokitPath, _controller.Panel.txxProjectName.Text);

            _controller.GoNext(false, null);
        }
    }
}
