/*
 * Builds the scan and upload tab areas. The scan tab controller's panel goes into grdScanTab. The
 * upload tab controller puts its own step panels into this panel's grdUploadIokitTab through the
 * reference passed to it.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.MainMenu.Tabs;
using DpackCollector.Services.Windows.MainMenu;

namespace DpackCollector.Controllers.Windows.MainMenu
{
    public class HeaderTabContentController : ControlBaseController<_HeaderTabContentControl, HeaderTabContentService>
    {
        private ScanTabController _scanTabController;
        private UploadTabController _uploadTabController;

        public HeaderTabContentController() : base(new _HeaderTabContentControl())
        {
            _service = new HeaderTabContentService(this);
            _panel.DataContext = _service.GetViewModel();
            InitializeControllers();
        }

        public void ReinitializeUploadTab()
        {
            // Removes the three step panels that UploadTabController adds and clears the settings
            // references to them. The new UploadTabController then adds fresh panels and sets
            // those references again.
            _panel.grdUploadIokitTab.Children.RemoveRange(0, 3);
            AppRunner.Settings.CollectorRunProgressControllerUpload = null;
            AppRunner.Settings.SuccessControllerUpload = null;
            _uploadTabController = new UploadTabController(this);
        }

        private void InitializeControllers()
        {
            _scanTabController = new ScanTabController();
            _panel.grdScanTab.Children.Add(_scanTabController.Panel);
            // The upload tab needs this controller's panel to exist already, because it adds
            // panels into that panel's grid.
            _uploadTabController = new UploadTabController(this);
        }
    }
}
