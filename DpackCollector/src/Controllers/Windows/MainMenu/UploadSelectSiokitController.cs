/*
 * Creates the upload-kit selection wizard panel, the first upload step, and binds it to its
 * service's view model.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.MainMenu.Tabs;
using DpackCollector.Services.Windows.MainMenu;

namespace DpackCollector.Controllers.Windows.MainMenu
{
    public class UploadSelectSiokitController : LinkedListBaseController<_UploadSelectSiokitControl, UploadSelectSiokitService>
    {
        public UploadSelectSiokitController() : base(new _UploadSelectSiokitControl())
        {
            _service = new UploadSelectSiokitService(this);
            _panel.DataContext = _service.GetViewModel();
        }
    }
}
