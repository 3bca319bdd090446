/*
 * Builds the view model for the step where the user chooses between sending collected data right
 * away and producing a package, and turns that choice into the run's output option. The label and
 * note wording depends on whether the current collection type has livestream capability. Button
 * texts, commands and the back-navigation rule are then added on top of whichever variant was
 * built. Next writes AppRunner.Settings.OutputOption and hands control to the controller, Back
 * defers to the controller, and Cancel resets the collector process with no output option.
 */
using System.Text;
using DotNetPLog;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Collectors.Shared;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;
using StringIndex = DotNetPLog.Strings.StringIndex;


namespace DpackCollector.Services.Collectors.Shared
{
    public class LivestreamOptionStepService : BaseModalService
    {
        private LivestreamOptionStepController _controller;
        private bool _configFileFound = false;

        /// <summary>
        /// Resolves the shared helper instance on each access rather than holding it in a field.
        /// </summary>
        DpackCollector.Utility.Enums.CollectionTypeHelper CollectionTypeInstance => DpackCollector.Utility.Enums.SingeltonBase<DpackCollector.Utility.Enums.CollectionTypeHelper>.Instance;

        public LivestreamOptionStepService(LivestreamOptionStepController controller) : base()
        {
            _controller = controller;
            _configFileFound = AppRunner.Settings.SavedConfigDetected;
        }

        public LivestreamOptionStepViewModel GetViewModel(bool isSecondary = false)
        {
            CollectionType currentCollectionType = AppRunner.Settings.CurrentCollectionType;
            var viewModel = new LivestreamOptionStepViewModel();

            // Both branches return the same view model type with the same header. Only the two
            // option labels and notes differ: livestream wording in one, upload-now and
            // create-package wording in the other.
            if(this.CollectionTypeInstance.HasLivestreamCapabilities(currentCollectionType))
            {
                viewModel = GetLivestreamViewModel();
            }
            else
            {
                viewModel = GetUploadOnlyViewModel();
            }

            viewModel.BackButtonText = Strings.GetString(StringIndex.GenericButtonText_Back);
            viewModel.CancelButtonText = Strings.GetString(StringIndex.GenericButtonText_Cancel);
            viewModel.NextButtonText = Strings.GetString(StringIndex.GenericButtonText_Next);
            // The first option starts out selected, so pressing Next without changing anything
            // yields UploadNow.
            viewModel.RunNow = true;
            // The command captures this same instance, so GoNextStep reads whatever RunNow value
            // the view has bound back into it.
            viewModel.NextButtonAction = new RelayCommand(x => this.GoNextStep(viewModel));
            viewModel.CancelButtonAction = new RelayCommand(x => AppRunner.ResetCollectorProcess(CollectorRunOutputOptions.None));
            // Because && binds tighter than ||, Back is allowed for every type other than
            // OpticalPrime, NetApp and Isilon, and for OpticalPrime only when a saved
            // configuration was detected. NetApp and Isilon can never go back. For example,
            // OpticalPrime with SavedConfigDetected false gives false || false, which is false.
            viewModel.CanGoBack = AppRunner.Settings.CurrentCollectionType != CollectionType.OpticalPrime && AppRunner.Settings.CurrentCollectionType != CollectionType.NetApp && AppRunner.Settings.CurrentCollectionType != CollectionType.Isilon
                || AppRunner.Settings.CurrentCollectionType == CollectionType.OpticalPrime && AppRunner.Settings.SavedConfigDetected;
            viewModel.BackButtonAction = new RelayCommand(x => this._controller.GoBack());

            return viewModel;
        }

        public void GoNextStep(LivestreamOptionStepViewModel viewModel)
        {
            // RunNow true maps to UploadNow, and false maps to CreatePackage. GoNext receives
            // true exactly when a local file was chosen.
            AppRunner.Settings.OutputOption =
                viewModel.RunNow ? CollectorRunOutputOptions.UploadNow
                : CollectorRunOutputOptions.CreatePackage;

            // The output option is written before the controller is called, so it is already set
            // by the time navigation happens.
            _controller.GoNext(!viewModel.RunNow);
        }

        #region Helper Methods
        private LivestreamOptionStepViewModel GetLivestreamViewModel()
        {
            var viewModel = new LivestreamOptionStepViewModel() {
                HeaderText = Strings.GetString(StringIndex.LivestreamOptionStepViewModel_Instructions),
                UseWebServiceLabel = Strings.GetString(StringIndex.LivestreamOptionStepViewModel_UseWebService_Label),
                UseWebServiceNotes = Strings.GetString(StringIndex.LivestreamOptionStepViewModel_UseWebService_Notes),
                UploadLabel = Strings.GetString(StringIndex.LivestreamOptionStepViewModel_DoNotUseWebService_Label),
                UploadNotes = Strings.GetString(StringIndex.LivestreamOptionStepViewModel_DoNotUseWebService_Notes)
            };

            return viewModel;
        }

        private LivestreamOptionStepViewModel GetUploadOnlyViewModel()
        {
            var viewModel = new LivestreamOptionStepViewModel() {
                HeaderText = Strings.GetString(StringIndex.LivestreamOptionStepViewModel_Instructions),
                UseWebServiceLabel = Strings.GetString(StringIndex.LivestreamOptionStep_UploadNowLabel),
                UseWebServiceNotes = Strings.GetString(StringIndex.LivestreamOptionStep_UploadNowNote),
                UploadLabel = Strings.GetString(StringIndex.LivestreamOptionStep_CreatePackageLabel),
                UploadNotes = Strings.GetString(StringIndex.LivestreamOptionStep_CreatePackageNote)
            };

            return viewModel;
        }
        #endregion
    }
}
