/*
 * Sets up the EULA step of the discovery phase. The base class gets a new panel, and a service
 * built around this controller supplies the view model bound to that panel.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.Introduction;
using DpackCollector.Services.DiscoveryPhaseSteps;

namespace DpackCollector.Controllers.DiscoveryPhaseControllers
{
    public class EulaStepController : LinkedListControllerBase<_EulaPanelControl, EulaStepService>
    {
        public EulaStepController()
            : base(new _EulaPanelControl())
        {
            _service = new EulaStepService(this);
            _panel.DataContext = _service.GetViewModel();
        }
    }
}
