/*
 * Owns the server and virtualization scan tab and its bound service. It also starts the Optical
 * Prime collection, which is the type OpticalPrimeController is tagged with.
 */
using DpackCollector.Controls.Windows.MainMenu.Tabs;
using DpackCollector.Services.Windows.MainMenu;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Windows.MainMenu
{
    public class ServerAndVirtTabController
    {
        private ServerAndVirtTabService _serverAndVirtService;
        private _ServerAndVirtTab _serverAndVirtTab;

        public ServerAndVirtTabController()
        {
            _serverAndVirtService = new ServerAndVirtTabService(this);
            _serverAndVirtTab = new _ServerAndVirtTab()
            {
                DataContext = _serverAndVirtService.GetViewModel(),
            };
        }

        public _ServerAndVirtTab ServerAndVirtTab
        {
            get
            {
                if (_serverAndVirtTab == null)
                {
                    _serverAndVirtTab = new _ServerAndVirtTab();
                }
                return _serverAndVirtTab;
            }
        }

        public void StartOpticalScanProcess()
        {
            // AppRunner.ProceedToCollectionProcess receives the collection type and goes on from
            // there.
            AppRunner.ProceedToCollectionProcess(CollectionType.OpticalPrime);
        }
    }
}
