/*
 * Connects a saved-config option step control to its service: the service gets this controller,
 * and the panel's data context comes from its GetViewModel before the step is shown.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.DiscoveryPhaseSteps;
using DpackCollector.Services.DiscoveryPhaseSteps;

namespace DpackCollector.Controllers.Collectors
{
    public class SavedConfigOptionStepController : LinkedListBaseController<SavedConfigOptionStepControl, SavedConfigOptionStepService>
    {
        public SavedConfigOptionStepController() : base(new SavedConfigOptionStepControl())
        {
            _service = new SavedConfigOptionStepService(this);

            _panel.DataContext = _service.GetViewModel();
        }
    }
}
