using DpackCollector.Controllers.DiscoveryPhaseControllers;
using DpackCollector.Controls.Windows;

namespace DpackCollector.Controllers.Windows
{
    /// <summary>
    /// Provides Controller operations for the Introduction Window
    /// </summary>
    internal class IntroductionController : Base.WindowControllerBase<LayoutWindow>
    {
        private bool _metaFileDetected;
        private bool _eulaAccepted;
        private bool _identityConfirm;

        private EulaStepController _eulaStepController;
        private ConfirmIdentityStepController _confirmIdentityStepController;

        public IntroductionController() : base(new LayoutWindow()) 
        {
            // Flags are captured once at construction; later changes to AppRunner are not seen by
            // this window.
            _metaFileDetected = Helper.MetaFileHelper.MetaFileDetected;
            _eulaAccepted = AppRunner.EulaAccepted;
            _identityConfirm = AppRunner.IdentityConfirm;

            InitializeStepControllers();
            StepChainOfResponsibility();
        }

        /// <summary>
        /// Initialize the Step Controllers
        /// </summary>
        private void InitializeStepControllers()
        {
            // EULA step is added only when not yet accepted.
            if (!_eulaAccepted)
            {
                _eulaStepController = new EulaStepController();
                AddPanel(_eulaStepController.Panel);
            }
            // Identity step needs both a detected meta file and no prior confirmation.
            if (_metaFileDetected && !_identityConfirm)
            {
                _confirmIdentityStepController = new ConfirmIdentityStepController();
                AddPanel(_confirmIdentityStepController.Panel);
            }
        }

        /// <summary>
        /// Chain of responsibility of the initialized Step Controllers
        /// </summary>
        private void StepChainOfResponsibility()
        {
            EulaChainOfResponsibility();
            IdentityConfirmationChainOfResponsibility();
        }

        /// <summary>
        /// Chain of Responsibility for EULA Controller
        /// </summary>
        private void EulaChainOfResponsibility()
        {
            // When both steps exist the EULA leads to identity confirmation; otherwise it is the
            // last step.
            if (!_eulaAccepted)
            {
                if (!_identityConfirm && _metaFileDetected)
                {
                    _eulaStepController.SetChainLinks(_confirmIdentityStepController, null);
                }
                else
                {
                    _eulaStepController.SetChainLinks(null, null);
                }
                _eulaStepController.SetStepActive();
            }
        }

        /// <summary>
        /// Chain of Responsibility for Identity Confirmation Controller
        /// </summary>
        private void IdentityConfirmationChainOfResponsibility()
        {
            if (!_identityConfirm && _metaFileDetected) //will only setup chain for confirm identity controller if such can be found.
            {
                // With the EULA already accepted the identity step is the first one and becomes
                // active itself; otherwise it waits for the EULA step.
                if (_eulaAccepted)
                {
                    _confirmIdentityStepController.SetChainLinks(null, null);
                    _confirmIdentityStepController.SetStepActive();
                }
                else
                {
                    _confirmIdentityStepController.SetChainLinks(null, null);
                }

            }
        }

        /// <summary>
        /// Injects a Step Control Panel to the Parent
        /// </summary>
        /// <param name="stepPanel"></param>
        private void AddPanel(Controls.Base.WizardPanelControl stepPanel)
        {
            // Skips silently when the panel or the step container is null.
            if (stepPanel != null && _window.grdStepContainer != null)
            {
                _window.grdStepContainer.Children.Add(stepPanel);
            }
        }
    }
}
