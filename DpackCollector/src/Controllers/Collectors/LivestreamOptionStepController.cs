/*
 * Connects a livestream option step control to its service: the service gets this controller, and
 * the panel's data context comes from GetViewModel(false) before the step is shown.
 */
using DpackCollector.Controls.Windows.Collectors.Shared;
using DpackCollector.Controllers.Base;
using DpackCollector.Services.Collectors.Shared;

namespace DpackCollector.Controllers.Collectors
{
    public class LivestreamOptionStepController : LinkedListBaseController<LivestreamOptionStepControl, LivestreamOptionStepService>
    {
        public LivestreamOptionStepController() : base(new LivestreamOptionStepControl())
        {
            _service = new LivestreamOptionStepService(this);

            _panel.DataContext = _service.GetViewModel(false);
        }
    }
}
