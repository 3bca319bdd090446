/*
 * Builds the step that asks whether to reuse a saved configuration, and routes each answer. Yes
 * moves the controller forward and starts a run from the saved configuration, No only moves
 * forward, and Cancel resets the collector process with no output option. With either Yes or No,
 * the user can also record in user settings that the saved configuration is to be ignored from now
 * on.
 */
using System.Text;

using DpackCollector.Controllers.Collectors;
using DpackCollector.Models.Commands;
using DpackCollector.Models.Entities;
using DpackCollector.Models.ViewModels.DiscoveryPhaseSteps;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Services.DiscoveryPhaseSteps
{
    public class SavedConfigOptionStepService : BaseModalService
    {
        SavedConfigOptionStepController _controller;

        public SavedConfigOptionStepService(SavedConfigOptionStepController controller) : base()
        {
            this._controller = controller;
        }

        public SavedConfigurationStepViewModel GetViewModel()
        {
            var viewModel = new SavedConfigurationStepViewModel()
            {
                Title = DotNetPLog.Strings.GetString(DotNetPLog.Strings.StringIndex.SaveConfigOptionStepViewModel_StepTitle),
                Instructions = DotNetPLog.Strings.GetString(DotNetPLog.Strings.StringIndex.SaveConfigOptionStepViewModel_Instructions),
                CancelButtonText = DotNetPLog.Strings.GetString(DotNetPLog.Strings.StringIndex.GenericButtonText_Cancel),
                NoButtonText = DotNetPLog.Strings.GetString(DotNetPLog.Strings.StringIndex.GenericButtonText_No),
                ConfirmButtonText = DotNetPLog.Strings.GetString(DotNetPLog.Strings.StringIndex.GenericButtonText_Yes),
                DontShowAgainCheckboxText = DotNetPLog.Strings.GetString(DotNetPLog.Strings.StringIndex.SaveConfigOption_DontShowAgain),
                Cancel = new RelayCommand(x => AppRunner.ResetCollectorProcess(CollectorRunOutputOptions.None)),
                // Each answer carries the "don't show again" tick as its parameter.
                UseSavedConfig = new RelayCommand(x => { if (x is true) this.CreateHideSavedConfigFile(); this.RunFromSavedConfig(); }),
                DoNotUseSavedConfig = new RelayCommand(x => { if (x is true) this.CreateHideSavedConfigFile(); this._controller.GoNext(); }),
            };

            return viewModel;
        }

        private void RunFromSavedConfig()
        {
            // The controller is advanced with true first, and the run from the saved configuration
            // is started only after that call returns.
            _controller.GoNext(true);
            AppRunner.RunFromSavedConfig();
        }

        private void BeginProcessingFromSavedConfig()
        {
            AppRunner.RunFromSavedConfig();
        }

        private void GoBackStep()
        {
            if (!AppRunner.IdentityConfirm && Helper.MetaFileHelper.MetaFileDetected)
            {
                DpackCollector.Properties.Settings.Default.IdentityAccepted = false;
                DpackCollector.Properties.Settings.Default.Save();
            }
            else
            {

                DpackCollector.Properties.Settings.Default.EulaAccepted = false;
                DpackCollector.Properties.Settings.Default.Save();
            }

            this._controller.GoBack();
        }

        /// <summary>
        /// No file is written here: the method sets IgnoredPreviousConfig in user settings and
        /// saves them immediately.
        /// </summary>
        public void CreateHideSavedConfigFile()
        {
            DpackCollector.Properties.Settings.Default.IgnoredPreviousConfig = true;
            DpackCollector.Properties.Settings.Default.Save();
        }
    }
}
