/*
 * Owns the Storage scan tab. The service is built with a reference to this controller, and its
 * view model becomes the tab control's binding source.
 */
using DpackCollector.Controls.Windows.MainMenu.Tabs;
using DpackCollector.Services.Windows.MainMenu;

namespace DpackCollector.Controllers.Windows.MainMenu
{
    public class StorageTabController
    {
        private StorageTabService _storageService;
        private _StorageTabControl _storageTab;

        public StorageTabController()
        {
            _storageService = new StorageTabService(this);
            _storageTab = new _StorageTabControl()
            {
                DataContext = _storageService.GetViewModel(),
            };
        }

        public _StorageTabControl StorageTab
        {
            get
            {
                if (_storageTab == null)
                {
                    _storageTab = new _StorageTabControl();
                }
                return _storageTab;
            }
        }
    }
}
