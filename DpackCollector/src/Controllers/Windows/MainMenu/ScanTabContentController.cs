/*
 * Builds the scan tab's inner content. Each of the four category controllers (server and
 * virtualization, file, storage, data protection) creates its own tab control. That control is
 * placed in the grid of the same name on one shared content control.
 */
using DpackCollector.Controls.Windows.MainMenu.Tabs;

namespace DpackCollector.Controllers.Windows.MainMenu
{
    public class ScanTabContentController
    {
        private ServerAndVirtTabController _serverVirtTabController;
        private FileTabController _fileTabController;
        private StorageTabController _storageTabController;
        private DataProtectionTabController _dataProtectionTabController;

        private _ScanTabContentControl _scanTabContent;

        public ScanTabContentController()
        { 
            _scanTabContent = new _ScanTabContentControl();
            InitializeControllers();
        }

        public _ScanTabContentControl ScanTabContent
        {
            get
            {
                // The constructor assigns the field before InitializeControllers runs, which fills
                // the grids on that same instance.
                if (_scanTabContent == null)
                {
                    _scanTabContent = new _ScanTabContentControl();
                }
                return _scanTabContent;
            }
        }

        /// <summary>
        /// This relies on _scanTabContent being created first, because each tab is added to one of
        /// its named grids.
        /// </summary>
        private void InitializeControllers()
        {
            _serverVirtTabController = new ServerAndVirtTabController();
            _scanTabContent.grdServerAndVirt.Children.Add(_serverVirtTabController.ServerAndVirtTab);

            _fileTabController = new FileTabController();
            _scanTabContent.grdFile.Children.Add(_fileTabController.FileTab);

            _storageTabController = new StorageTabController();
            _scanTabContent.grdStorage.Children.Add(_storageTabController.StorageTab);

            _dataProtectionTabController = new DataProtectionTabController();
            _scanTabContent.grdDataProtection.Children.Add(_dataProtectionTabController.DataProtectionTab);
        }
    }
}
