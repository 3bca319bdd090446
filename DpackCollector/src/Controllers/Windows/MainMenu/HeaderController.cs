/*
 * Builds the main menu header panel and its bound service. It also holds the tab-content
 * controller, whose panel MainMenuController places in a separate window grid. Tab enabling and
 * disabling is passed to the service, and upload-tab rebuilds are passed to the tab-content
 * controller.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.MainMenu;
using DpackCollector.Controls.Windows.MainMenu.Tabs;
using DpackCollector.Services.Windows.MainMenu;

namespace DpackCollector.Controllers.Windows.MainMenu
{
    public class HeaderController : ControlBaseController<_Header, HeaderService>
    {
        private HeaderTabContentController _headerTabContentController;

        public HeaderController() : base(new _Header())
        {
            _service = new HeaderService(this);
            _panel.DataContext = _service.GetViewModel();
            // The tab-content controller builds its own scan and upload tab trees when it is
            // constructed.
            _headerTabContentController = new HeaderTabContentController();
        }

        public _HeaderTabContentControl HeaderContent
        {
            get { return _headerTabContentController.Panel; }
        }

        public void DisableNonSelectedTabs()
        {
            _service.DisableNonSelectedTabs();
        }

        public void EnableNonSelectedTabs()
        {
            _service.EnableNonSelectedTabs();
        }

        public void ReinitializeUploadTab()
        {
            _headerTabContentController.ReinitializeUploadTab();
        }
    }
}
