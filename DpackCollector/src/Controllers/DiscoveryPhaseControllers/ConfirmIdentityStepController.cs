/*
 * Builds the confirm-identity step of the discovery phase. The base class gets a new panel, and a
 * service created around this controller supplies the view model that becomes the panel's data
 * context.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.Introduction;
using DpackCollector.Services.DiscoveryPhaseSteps;

namespace DpackCollector.Controllers.DiscoveryPhaseControllers
{
    public class ConfirmIdentityStepController : LinkedListControllerBase<_ConfirmIdentityStepControl, ConfirmIdentityStepService>
    {
        public ConfirmIdentityStepController()
            : base(new _ConfirmIdentityStepControl())
        {
            _service = new ConfirmIdentityStepService(this);
            // The view model is held in a local so that the same instance feeds both the data
            // context and the instruction text below.
            var viewModel = _service.GetViewModel();
            _panel.DataContext = viewModel;
            // The instructions hold a link, so they are added with it made clickable.
            _panel.AddHyperlinkText(ref _panel.txBlInstructions, viewModel.InstructionsText);
        }
    }
}
