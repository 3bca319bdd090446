/*
 * Owns the File scan tab. The service is built first with a reference to this controller, and its
 * view model becomes the tab control's binding source.
 */
using DpackCollector.Controls.Windows.MainMenu.Tabs;
using DpackCollector.Services.Windows.MainMenu;

namespace DpackCollector.Controllers.Windows.MainMenu
{
    public class FileTabController
    {
        private FileTabService _fileTabService;
        private _FileTabControl _fileTab;

        public FileTabController()
        {
            _fileTabService = new FileTabService(this);
            _fileTab = new _FileTabControl()
            {
                DataContext = _fileTabService.GetViewModel(),
            };
        }

        public _FileTabControl FileTab
        {
            get
            {
                if (_fileTab == null)
                {
                    _fileTab = new _FileTabControl();
                }
                return _fileTab;
            }
        }
    }
}
