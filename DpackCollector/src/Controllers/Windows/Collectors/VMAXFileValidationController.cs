/*
 * Builds the VMAX file validation step: a panel whose DataContext is the view model from
 * VMAXFileValidationService. It defines no CanBeActive of its own.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.Collectors;
using DpackCollector.Services.Windows.Collectors;

namespace DpackCollector.Controllers.Windows.Collectors
{
    public class VMAXFileValidationController : LinkedListBaseController<_VMAXFileValidationControl, VMAXFileValidationService>
    {
        public VMAXFileValidationController() : base(new _VMAXFileValidationControl())
        {
            _service = new VMAXFileValidationService(this);
            _panel.DataContext = _service.GetViewModel();
        }
    }
}
