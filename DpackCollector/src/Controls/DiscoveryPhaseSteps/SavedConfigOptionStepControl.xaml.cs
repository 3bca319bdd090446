using DpackCollector.Controls.Base;

namespace DpackCollector.Controls.DiscoveryPhaseSteps
{
    /// <summary>
    /// Interaction logic for SavedConfigOptionStepControl.xaml
    /// </summary>
    public partial class SavedConfigOptionStepControl : WizardPanelControl
    {
        /// <summary>
        /// Asks whether to run from the previously saved configuration.
        /// </summary>
        public SavedConfigOptionStepControl()
        {
            InitializeComponent();
        }
    }
}
