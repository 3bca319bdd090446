/*
 * Creates the VMAX introduction wizard panel, binds it to its service's view model, and then fills
 * the instructions paragraph with hyperlink text taken from that view model.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.Collectors;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Services.Collectors;

namespace DpackCollector.Controllers.Windows.Collectors
{
    public class VMAXIntroductionController : LinkedListBaseController<_VMAXIntroduction, VMAXIntroductionService>
    {
        public VMAXIntroductionController() : base(new _VMAXIntroduction())
        {
            _service = new VMAXIntroductionService(this);
            _panel.DataContext = _service.GetViewModel();
            // This is a direct cast, so it throws if the service returns any other view model
            // type.
            var viewModel = (VMAXIntroductionViewModel)_panel.DataContext;
            _panel.AddHyperlinkText(ref _panel.txbInstructionsParagraph, viewModel.InstructionsParagraphText);
        }
    }
}
