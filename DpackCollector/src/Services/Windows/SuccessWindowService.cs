/*
 * Builds the view model for the success window from AppRunner's static run state: start time,
 * projected end, run name, duration, and a message chosen by output option and web service
 * outcome. Its two commands either reset the collector process to the main menu or shut the
 * application down.
 */
using DotNetPLog;
using DpackCollector.Controllers.Windows;
using DpackCollector.Models.Classes;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;
using System;

namespace DpackCollector.Services.Windows
{
    public class SuccessWindowService : BaseModalService
    {
        private SuccessWindowController _controller;

        /// <summary>
        /// The controller is kept in a field; GetViewModel reads only AppRunner state.
        /// </summary>
        public SuccessWindowService(SuccessWindowController controller) : base()
        {
            _controller = controller;
        }

        public SuccessWindowViewModel GetViewModel()
        {
            // The projected end is StartTime plus Settings.Duration; for example, a 2-hour
            // Duration puts it two hours after the start time.
            var viewModel = new SuccessWindowViewModel()
            {
                StartTime = new Field<DateTime>() { Label = Strings.GetString(Strings.StringIndex.SCRIPT_START_TIME), Value = AppRunner.StartTime },
                ProjectedEndTime = new Field<DateTime>() { Label = Strings.GetString(Strings.StringIndex.SCRIPT_END_TIME_PROJECTION), Value = AppRunner.StartTime + AppRunner.Settings.Duration },
                CollectorRunName = new StringField() { Label = Strings.GetString(Strings.StringIndex.COLLECTION_RUN_NAME), Value = AppRunner.GetCollectorRunName() },
                Duration = new Field<TimeSpan>() { Label = Strings.GetString(Strings.StringIndex.SuccessWindowViewModel_Duration_Label), Value = AppRunner.Settings.Duration },
                GoToMainMenuButtonText = Strings.GetString(Strings.StringIndex.GO_TO_MAIN_MENU_BUTTON_TEXT),
                QuitButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Quit)
            };

            // UploadNow without a web service failure gets the success message. UploadNow with a
            // failure gets the livestream error message, and every other output option gets the
            // must-upload message; each one receives AppUrl as argument 0.
            if (AppRunner.Settings.OutputOption == CollectorRunOutputOptions.UploadNow && !AppRunner.WebServiceFailed)
            {
                viewModel.Message = string.Format(Strings.GetString(Strings.StringIndex.SuccessWindowViewModel_SuccessMessage), DpackCollector.Helper.MetaFileHelper.AppUrl);
            } else if (AppRunner.Settings.OutputOption == CollectorRunOutputOptions.UploadNow && AppRunner.WebServiceFailed)
            {
                viewModel.Message = string.Format(Strings.GetString(Strings.StringIndex.SuccessWindowViewModel_SuccessWithLivestreamErrorMessage), DpackCollector.Helper.MetaFileHelper.AppUrl);
            }
            else
            {
                viewModel.Message = string.Format(Strings.GetString(Strings.StringIndex.SuccessWindowViewModel_SuccessMustUploadIokitFileMessage), DpackCollector.Helper.MetaFileHelper.AppUrl);
            }

            // The reset passes CollectorRunOutputOptions.None as the output option for the new
            // process.
            Action<object> resetProcessAction = (x =>
            {
                AppRunner.ResetCollectorProcess(CollectorRunOutputOptions.None);
            });

            viewModel.GoToMainMenuButtonAction = new RelayCommand(resetProcessAction);

            // Quitting ends the application with the APP_CLOSED exit code.
            Action<object> quitAppAction = (x =>
            {
                AppRunner.ShutdownApplication(ExitCodes.APP_CLOSED);
            });

            viewModel.QuitButtonAction = new RelayCommand(quitAppAction);

            return viewModel;
        }
    }
}
