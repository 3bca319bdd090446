/*
 * Builds the view model for the operating-system choice step, with Windows preselected. The
 * Windows and Unix buttons act as a mutually exclusive pair. Back, Cancel and Next are wired to
 * the controller and the runner. Next passes on whether Unix is chosen.
 */
using System;

using Strings = DotNetPLog.Strings;

using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Services.Windows.Collectors.Shared
{
    public class FileValidationOsTypeService : BaseModalService
    {
        private readonly FileValidationOsTypeController _controller;

        public FileValidationOsTypeService(FileValidationOsTypeController controller)
        {
            _controller = controller;
        }

        public FileValidationOsTypeViewModel GetViewModel()
        {
            var viewModel = new FileValidationOsTypeViewModel()
            {
                ParagraphOne = "Select your operating system",
                WindowsText = "Windows",
                UnixText = "Unix",
                NextButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Next),
                BackButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Back),
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel),
                IsWindowsSelected = true,
                IsUnixSelected = false
            };
            // Each closure captures this model, so clicks always change the instance that was
            // returned.
            Action<object> onWindowsSelected = x =>
            {
                ChangeSelected(viewModel, true);
            };
            viewModel.WindowsButtonAction = new RelayCommand(onWindowsSelected);
            Action<object> onUnixSelected = x =>
            {
                ChangeSelected(viewModel, false);
            };
            viewModel.UnixButtonAction = new RelayCommand(onUnixSelected);

            Action<object> onBack = x =>
            {
                _controller.GoBack();
            };
            // This is the first step of its chain, so Back is enabled only once a step led here.
            viewModel.BackButtonAction = new RelayCommand(x => _controller.CanGoBack, onBack);

            Action<object> onCancel = x =>
            {
                // Cancel resets the whole collector process with no output option instead of just
                // stepping back.
                AppRunner.ResetCollectorProcess(CollectorRunOutputOptions.None);
            };
            viewModel.CancelButtonAction = new RelayCommand(onCancel);

            Action<object> onNext = x =>
            {
                // The flag is read at click time, so the controller gets true for Unix and false
                // for Windows.
                _controller.GoNext(viewModel.IsUnixSelected);
            };
            viewModel.NextButtonAction = new RelayCommand(onNext);
            return viewModel;
        }

        /// <summary>
        /// Both flags are always written together, so exactly one stays true; repeated clicks on
        /// the same button leave the state unchanged.
        /// </summary>
        private void ChangeSelected(FileValidationOsTypeViewModel viewModel, bool IsWindows)
        {
            if (IsWindows)
            {
                viewModel.IsWindowsSelected = true;
                viewModel.IsUnixSelected = false;
            }
            else
            {
                viewModel.IsWindowsSelected = false;
                viewModel.IsUnixSelected = true;
            }
        }
    }
}
