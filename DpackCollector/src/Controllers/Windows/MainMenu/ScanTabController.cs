/*
 * Builds the scan tab panel and its bound service, then places the inner scan content beneath it.
 * MainMenuController later reads this panel as child 0 of grdScanTab to hide or show the choice of
 * collection type.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.MainMenu.Tabs;
using DpackCollector.Services.Windows.MainMenu;

namespace DpackCollector.Controllers.Windows.MainMenu
{
    public class ScanTabController : ControlBaseController<_ScanTab, ScanTabService>
    {
        private ScanTabContentController _scanTabContentController;

        public ScanTabController() : base(new _ScanTab())
        {
            _service = new ScanTabService(this);
            _panel.DataContext = _service.GetViewModel();
            // The content controller builds all four category tabs as it is constructed, so they
            // exist before being added to grdScanContent.
            _scanTabContentController = new ScanTabContentController();
            _panel.grdScanContent.Children.Add(_scanTabContentController.ScanTabContent);
        }

        public ScanTabContentController ScanTabContentController
        {
            get
            {
                if (_scanTabContentController == null)
                {
                    _scanTabContentController = new ScanTabContentController();
                }
                return _scanTabContentController;
            }
        }
    }
}
