/*
 * Builds the VMAX introduction screen's view model from localized strings and wires its two
 * buttons. Cancel resets the collector run through AppRunner, and Next goes to the controller
 * passed in at construction. Each call to GetViewModel returns a new view model and new commands.
 */
using DotNetPLog;
using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Services.Modals.Base;
using Strings = DotNetPLog.Strings;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Services.Collectors
{
    /// <summary>
    /// Intro screen for VMAX that explains which documents to collect and where to find them; Next
    /// continues with no extra data.
    /// </summary>
    public class VMAXIntroductionService : BaseModalService
    {
        /// <summary>
        /// Set once by the constructor and used only by the Next command.
        /// </summary>
        private VMAXIntroductionController _controller;

        public VMAXIntroductionService(VMAXIntroductionController controller)
        {
            _controller = controller;
        }

        public VMAXIntroductionViewModel GetViewModel()
        {
            // The instructions text is a format string; its placeholder receives a fixed support
            // article address through string.Format.
            VMAXIntroductionViewModel viewModel = new VMAXIntroductionViewModel
            {
                ParagraphOneText = Strings.GetString(Strings.StringIndex.VMAXIntroduction_Description),
                PerformanceText = Strings.GetString(Strings.StringIndex.VMAXIntroduction_Performance),
                ConfigurationText = Strings.GetString(Strings.StringIndex.VMAXIntroduction_Configuration),
                HeaderText = Strings.GetString(Strings.StringIndex.VMAXIntroduction_Header),
                InstructionsParagraphText = string.Format(
                        Strings.GetString(Strings.StringIndex.VMAXIntroduction_Instructions),
                        "https://support.example/hc/en-us/articles/115012592148"),
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel),
                NextButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Next),
            };

            // Cancel resets the whole collector run with no output option instead of stepping
            // back, because this screen has no Back button.
            viewModel.CancelButtonAction = new RelayCommand(x => AppRunner.ResetCollectorProcess(CollectorRunOutputOptions.None));
            viewModel.NextButtonAction = new RelayCommand(x => _controller.GoNext(false, null));


            return viewModel;
        }
    }
}
