/*
 * Builds the server and virtualization tab's view model, which offers the OpticalPrime scan. It
 * fills in a localized title, description, start and requested captions, and whether
 * CollectionTypeHelper reports that scan as requested. Its start command hands control to the
 * controller's StartOpticalScanProcess.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controllers.Windows.MainMenu;
using DpackCollector.Controls.Modals;
using DpackCollector.Helper;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Windows.MainMenu;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;
using DpackCollector.Utility.Helper;
using DotNetPLog;
using System.Text;
using System.Windows.Forms;
using DpackCollector.Models.ViewModels.Collectors.Shared;

namespace DpackCollector.Services.Windows.MainMenu
{
    public class ServerAndVirtTabService
    {
        private ServerAndVirtTabController _controller;

        private CollectionTypeHelper CollectionTypeInstance => CollectionTypeHelper.Instance;

        public ServerAndVirtTabService(ServerAndVirtTabController controller)
        {
            _controller = controller;
        }

        public ServerAndVirtTabViewModel GetViewModel()
        {
            ServerAndVirtTabViewModel viewModel = new ServerAndVirtTabViewModel
            {
                OpticalScanTitle = Strings.GetString(Strings.StringIndex.ScanType_OpticalPrime),
                OpticalScanText = Strings.GetString(Strings.StringIndex.ServerAndVirtTab_OpticalPrimeDescription),
                StartText = Strings.GetString(Strings.StringIndex.GenericButtonText_Start),
                RequestedText = Strings.GetString(Strings.StringIndex.ScanTab_Requested),
                IsOpticalPrimeRequested = CollectionTypeHelper.Instance.IsRequested(CollectionType.OpticalPrime)
            };

            // No CanExecute condition is passed here, unlike the two-argument RelayCommand uses
            // elsewhere; the controller's StartOpticalScanProcess does the work.
            viewModel.StartOpticalScan = new RelayCommand(x => _controller.StartOpticalScanProcess());
            return viewModel;
        }
    }
}
