/*
 * Builds the EULA step and handles its two answers. Declining shuts the application down with
 * EULA_DECLINED. Agreeing saves EulaAccepted and then either opens the main menu or advances to
 * the next step through the controller.
 */
using DpackCollector.Controllers.DiscoveryPhaseControllers;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.DiscoveryPhaseSteps;
using DpackCollector.Services.Windows.Base;
using DpackCollector.Utility.Enums;
using DotNetPLog;
using StringIndex = DotNetPLog.Strings.StringIndex;

namespace DpackCollector.Services.DiscoveryPhaseSteps
{
    public class EulaStepService : ServiceBase<EulaStepController, EulaStepViewModel>
    {
        public EulaStepService(EulaStepController controller) : base(controller)
        {
            
        }

        public override EulaStepViewModel GetViewModel()
        {
            EulaStepViewModel viewModel = new EulaStepViewModel()
            {
                Title = Strings.GetString(StringIndex.EulaStepViewModel_StepTitle),
                Terms = Strings.GetString(StringIndex.EulaStepViewModel_Terms),
                CancelButtonText = Strings.GetString(StringIndex.EulaStepViewModel_CancelButtonText),
                ConfirmButtonText = Strings.GetString(StringIndex.EulaStepViewModel_AgreeButtonText),
            };
            // Wrapped in a command so that the settings write and the navigation run only when the
            // user agrees.
            viewModel.AgreeWithTerms = new RelayCommand((x) =>
            {
                EulaAccepted();
            });
            viewModel.DisagreeWithTerms = new RelayCommand((x) => AppRunner.ShutdownApplication(ExitCodes.EULA_DECLINED));

            _viewModel = viewModel;

            return viewModel;
        }

        private void EulaAccepted()
        {
           DpackCollector.Properties.Settings.Default.EulaAccepted = true;
            DpackCollector.Properties.Settings.Default.Save();

            // For example, a detected meta file with IdentityConfirm false takes the else branch.
            // When no meta file is detected, the main menu opens whatever the value of
            // IdentityConfirm.
            if (AppRunner.IdentityConfirm || !Helper.MetaFileHelper.MetaFileDetected)
                AppRunner.ProceedToMainMenu();
            else
            {
                // only go to next page if the IdentityConfirm value is false and MetafileDetected is true
                this._controller.GoNext();
            }
        }
    }
}
