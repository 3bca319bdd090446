/*
 * Builds the upload tab as a three-step wizard (kit selection, run progress, success) inside the
 * grdUploadIokitTab grid of the header tab content. The step panels are added, the progress and
 * success controllers are published on AppRunner.Settings for use elsewhere, and then the steps
 * are chained. HeaderTabContentController.ReinitializeUploadTab depends on exactly these three
 * panels being present when it removes them.
 */
using DpackCollector.Controls.Base;
using DpackCollector.Controllers.Windows.Collectors;

namespace DpackCollector.Controllers.Windows.MainMenu
{
    public class UploadTabController
    {
        /// <summary>
        /// This is the host whose panel grid receives the step panels. It must be set before
        /// InitializeStepControllers runs.
        /// </summary>
        private HeaderTabContentController _headerTabContentController;

        private UploadSelectSiokitController _uploadSelectSiokitController;
        private CollectorRunProgressController _collectorRunProgressController;
        private SuccessController _successController;

        public UploadTabController(HeaderTabContentController controller)
        {
            _headerTabContentController = controller;
            InitializeStepControllers();
            StepChainOfResponsibility();
        }

        /// <summary>
        /// Initialize the Step Controllers
        /// </summary>
        private void InitializeStepControllers()
        {
            // The panels are added in step order, so the selection panel is child 0, progress is
            // child 1 and success is child 2 of grdUploadIokitTab.
            _uploadSelectSiokitController = new UploadSelectSiokitController();
            AddPanel(_uploadSelectSiokitController.Panel);

            _collectorRunProgressController = new CollectorRunProgressController();
            AddPanel(_collectorRunProgressController.Panel);

            _successController = new SuccessController();
            AddPanel(_successController.Panel);

            // The settings keep these references until ReinitializeUploadTab sets them to null and
            // a new instance replaces them.
            AppRunner.Settings.CollectorRunProgressControllerUpload = _collectorRunProgressController;
            AppRunner.Settings.SuccessControllerUpload = _successController;
        }

        /// <summary>
        /// Injects a Step Control Panel to the Parent
        /// </summary>
        /// <param name="panel"></param>
        private void AddPanel(WizardPanelControl panel)
        {
            // If the grid is missing, the panel is not added.
            if (panel != null && _headerTabContentController.Panel.grdUploadIokitTab != null)
            {
                _headerTabContentController.Panel.grdUploadIokitTab.Children.Add(panel);
            }
        }

        /// <summary>
        /// Chain of responsibility of the initialzed Step Controllers
        /// </summary>
        private void StepChainOfResponsibility()
        {
            // Only the selection step is made active. Progress and success are reached by moving
            // along the chain.
            _uploadSelectSiokitController.SetChainLinks(_collectorRunProgressController);
            _uploadSelectSiokitController.SetStepActive();
            _collectorRunProgressController.SetChainLinks(_successController);
        }
    }
}
