/*
 * Owns the Data Protection scan tab. The service is built first and given this controller, then
 * the tab control is created with the service's view model as its binding source.
 */
using DpackCollector.Controls.Windows.MainMenu.Tabs;
using DpackCollector.Services.Windows.MainMenu;

namespace DpackCollector.Controllers.Windows.MainMenu
{
    public class DataProtectionTabController
    {
        private DataProtectionService _dataProtectionService;
        private _DataProtectionTabControl _dataProtectionTab;

        public DataProtectionTabController()
        {
            _dataProtectionService = new DataProtectionService(this);
            _dataProtectionTab = new _DataProtectionTabControl()
            {
                DataContext = _dataProtectionService.GetViewModel(),
            };
        }

        public _DataProtectionTabControl DataProtectionTab
        {
            get
            {
                // The constructor always sets the field before this getter can run.
                if (_dataProtectionTab == null)
                {
                    _dataProtectionTab = new _DataProtectionTabControl();
                }
                return _dataProtectionTab;
            }
        }
    }
}
