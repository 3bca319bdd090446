/*
 * Builds the final success screen after a collector run, with one public builder each for
 * upload-now, package and backup results. Each builder starts from the private GetViewModel, which
 * sets the quit, main-menu and web-portal commands according to the run type. It then adds its own
 * header and message and stores the result in _viewModel, which later button actions read.
 */
using DotNetPLog;
using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Helper;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;
using System.Diagnostics;
using System.IO;
using StringIndex = DotNetPLog.Strings.StringIndex;

namespace DpackCollector.Services.Collectors.Shared
{
    public class SuccessService : BaseModalService
    {
        private SuccessController _controller;
        /// <summary>
        /// Set by each public builder and read later by OpenFileLocation and the main-menu command.
        /// </summary>
        private SuccessViewModel _viewModel;

        public SuccessService(SuccessController controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// The message is formatted with MetaFileHelper.AppUrl. No FilePathAction is assigned here,
        /// so the open-location action is left unset for this run type.
        /// </summary>
        public SuccessViewModel GetUploadNowViewModel(CollectorRunOutputOptions output)
        {
            SuccessViewModel viewModel = GetViewModel(output);

            viewModel.HeaderText = Strings.GetString(StringIndex.Success_HeaderRunNow);
            viewModel.ParagraphOneText = string.Format(Strings.GetString(StringIndex.Success_MessageRunNow), MetaFileHelper.AppUrl);
            viewModel.GoToWebPortalButtonText = Strings.GetString(StringIndex.Success_OpenWebPortal);

            _viewModel = viewModel;
            return viewModel;
        }

        public SuccessViewModel GetPackageViewModel()
        {
            SuccessViewModel viewModel = GetViewModel(CollectorRunOutputOptions.CreatePackage);

            viewModel.HeaderText = Strings.GetString(StringIndex.Success_HeaderCreatePackage);
            viewModel.ParagraphOneText = Strings.GetString(StringIndex.Success_MessageCreatePackage);
            viewModel.FilePathAction = new RelayCommand(x => { OpenFileLocation(); });

            _viewModel = viewModel;
            return viewModel;
        }

        public SuccessViewModel GetBackupViewModel()
        {
            SuccessViewModel viewModel = GetViewModel(CollectorRunOutputOptions.Backup);

            viewModel.HeaderText = Strings.GetString(StringIndex.Success_HeaderCreateBackup);
            viewModel.ParagraphOneText = Strings.GetString(StringIndex.Success_MessageCreateBackup);
            viewModel.FilePathAction = new RelayCommand(x => { OpenFileLocation(); });

            _viewModel = viewModel;
            return viewModel;
        }

        /// <summary>
        /// The main-menu text depends on RunType: UploadKit offers uploading another kit, and every
        /// other run type offers running another collector.
        /// </summary>
        private SuccessViewModel GetViewModel(CollectorRunOutputOptions output)
        {
            SuccessViewModel viewModel = new SuccessViewModel();
            viewModel.QuitButtonText = Strings.GetString(StringIndex.GenericButtonText_Quit);
            viewModel.FilePathText = Strings.GetString(StringIndex.Success_OpenFileLocation);
            viewModel.RunType = output;

            if (viewModel.RunType == CollectorRunOutputOptions.UploadKit)
            {
                viewModel.GoToMainMenuButtonText = Strings.GetString(StringIndex.Success_UploadAnotherSiokit);
            }
            else
            {
                viewModel.GoToMainMenuButtonText = Strings.GetString(StringIndex.Success_RunAnotherCollector);
            }

            // The portal button can run only for UploadKit and UploadNow, so it stays disabled on
            // the package and backup screens.
            viewModel.GoToWebPortalButtonAction = new RelayCommand(x =>
            {
                return viewModel.RunType == CollectorRunOutputOptions.UploadKit || viewModel.RunType == CollectorRunOutputOptions.UploadNow;
            }, x => { MetaFileHelper.LaunchWebPortal(); });
            // This reads RunType from _viewModel rather than from the local model, so it relies on
            // the calling builder storing its result in _viewModel, as all three public ones do.
            viewModel.GoToMainMenuButtonAction = new RelayCommand(x => { AppRunner.ResetCollectorProcess(_viewModel.RunType); });
            viewModel.QuitButtonAction = new RelayCommand(x => { AppRunner.ShutdownApplication(ExitCodes.APP_CLOSED); });

            return viewModel;
        }

        /// <summary>
        /// Opens Explorer at the folder that contains _viewModel.FilePath. No code in this class
        /// assigns FilePath.
        /// </summary>
        private void OpenFileLocation()
        {
            Process.Start("explorer.exe", Path.GetDirectoryName(_viewModel.FilePath));
        }

    }
}
