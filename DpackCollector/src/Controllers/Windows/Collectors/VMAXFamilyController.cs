/*
 * Creates the VMAX family wizard panel and binds it to the view model of a VMAXFamilyService that
 * is given this controller.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.Collectors;
using DpackCollector.Services.Windows.Collectors;

namespace DpackCollector.Controllers.Windows.Collectors
{
    public class VMAXFamilyController : LinkedListBaseController<_VMAXFamilyControl, VMAXFamilyService>
    {
        public VMAXFamilyController() : base(new _VMAXFamilyControl())
        {
            _service = new VMAXFamilyService(this);
            _panel.DataContext = _service.GetViewModel();
        }
    }
}
