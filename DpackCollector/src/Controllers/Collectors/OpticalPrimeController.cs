/*
 * Runs the Optical Prime collection wizard: it builds the step panels, links them into a chain of
 * next steps, and reacts to capture events from the target manager. Which steps exist depends on
 * the collector mode and on whether a saved configuration was found. The build and chain methods
 * repeat the same tests, so the chain only links steps that were created. BeginCollection starts
 * the capture. CollectionStarted then moves from server selection to the run step, and
 * CollectionComplete moves from the run step to the success panel.
 */
using DpackCollector.Controllers.DiscoveryPhaseControllers;
using DpackCollector.Utility.Classes;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Collectors
{
    [Utility.Attributes.AssetType(CollectionType.OpticalPrime, CollectionCategory.ServerAndVirt)]
    public sealed class OpticalPrimeController : Base.AssetTypeBase
    {
        private SavedConfigOptionStepController _savedConfigOptionStepController;
        private LivestreamOptionStepController _livestreamOptionStepController;
        private SelectServersStepController _selectServersStepController;
        private CollectorRunController _collectorRunController;
        private Windows.SuccessWindowController _successController;
        public OpticalPrimeController(CollectorProcessController controller) : base(controller)
        {
            // Hands the server-selection step to the target manager. CollectionStarted later calls
            // GoNext on it through the manager to move the wizard forward.
            _targetManager.SelectServersStepController = _selectServersStepController;
        }

        /// <summary>
        /// Panels are added in wizard order. In automatic mode only the server-selection, run and
        /// success panels exist. The saved-config panel is added only outside automatic mode, and
        /// only when a saved configuration was detected.
        /// </summary>
        protected override void InitializeStepControllers()
        {
            if (AppRunner.Settings.CollectorMode != CollectorMode.Automatic)
            {
                if (AppRunner.Settings.SavedConfigDetected)
                {
                    _savedConfigOptionStepController = new SavedConfigOptionStepController();
                    AddPanel(_savedConfigOptionStepController.Panel);
                }
                _livestreamOptionStepController = new LivestreamOptionStepController();
                AddPanel(_livestreamOptionStepController.Panel);
            }
            _selectServersStepController = new SelectServersStepController();
            AddPanel(_selectServersStepController.Panel);
            _collectorRunController = new CollectorRunController();
            AddPanel(_collectorRunController.Panel);
            _successController = new Windows.SuccessWindowController();
            AddPanel(_successController.Panel);
        }

        /// <summary>
        /// Exactly one step is made active: the saved-config step when it exists, otherwise the
        /// livestream step, or the run step in automatic mode. In every mode the run step links on
        /// to the success panel.
        /// </summary>
        protected override void StepChainOfResponsibility()
        {
            if (AppRunner.Settings.CollectorMode != CollectorMode.Automatic)
            {
                if (AppRunner.Settings.SavedConfigDetected)
                {
                    // Unlike the other links, the saved-config step gets a second target besides
                    // the livestream step: the run step.
                    _savedConfigOptionStepController.SetChainLinks(_livestreamOptionStepController, _collectorRunController);
                    _savedConfigOptionStepController.SetStepActive();
                }
                else
                {
                    _livestreamOptionStepController.SetStepActive();
                }
                _livestreamOptionStepController.SetChainLinks(_selectServersStepController, null);
                _selectServersStepController.SetChainLinks(_collectorRunController, null);
            }
            else
            {
                _collectorRunController.SetStepActive();
            }
            _collectorRunController.SetChainLinks(_successController, null);
        }

        public override void BeginCollection()
        {
            // Nothing is captured in PreConfig mode. Every other mode clears the persisted
            // IgnoredPreviousConfig flag and saves it before the capture starts.
            if (AppRunner.Settings.CollectorMode != CollectorMode.PreConfig)
            {
                Properties.Settings.Default.IgnoredPreviousConfig = false;
                Properties.Settings.Default.Save();

                var uploadNow = AppRunner.Settings.OutputOption == CollectorRunOutputOptions.UploadNow;

                // The other tabs are locked before the capture begins. The matching
                // AppRunner.EnableNonSelectedTabs call is in
                // MainMenuController.ResetCollectorProcess.
                AppRunner.DisableNonSelectedTabs();

                // The upload-now choice is read from OutputOption before CollectionStarted can
                // overwrite that setting from the web service state.
                _targetManager.StartCapture(useWebService: uploadNow, includeApps: true, collectForDuration: AppRunner.Settings.Duration);
            }
        }

        public override void CollectionStarted()
        {
            // IsCollecting makes a repeated start event do nothing. It is set only at the end of
            // this method, after the wizard has moved to the run step.
            if (AppRunner.IsCollecting) {
                return;
            }
            // Output switches to CreatePackage unless the web service reports connected; a null
            // connection state also yields CreatePackage.
            AppRunner.Settings.OutputOption = AppRunner.WebServiceConnected == true ? CollectorRunOutputOptions.UploadNow : CollectorRunOutputOptions.CreatePackage;
            // The run controller is registered and its view model loaded before GoNext shows the
            // run step, so the run step has data when it appears.
            _targetManager.CollectorRunController = _collectorRunController;
            _collectorRunController.LoadViewModel();
            _targetManager.SelectServersStepController.GoNext();
            _controller.HideCollectorProcessHeader();
            AppRunner.IsCollecting = true;
        }

        public override void CollectionComplete(ProgressStatus status, string fileName = "")
        {
            // AppRunner is reset with ProgressStatus.None whatever status arrives, and the
            // collecting flag is cleared so a later start is accepted. Only a Complete status
            // loads the success view model and moves on to the success panel; any other status
            // leaves the run step showing.
            AppRunner.CollectionDone(ProgressStatus.None, "");
            AppRunner.IsCollecting = false;
            if (status == ProgressStatus.Complete)
            {
                _successController.LoadViewModel();
                _collectorRunController.GoNext();
            }
        }
        public override void StartConnection()
        { }
    }
}
