/*
 * Builds the storage tab's view model from a localized requested caption and the scan types that
 * CollectionTypeHelper builds for display from its storage scan list.
 */
using System.Text;
using DpackCollector.Controllers.Windows.MainMenu;
using DpackCollector.Models.ViewModels.Windows.MainMenu;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;
using DotNetPLog;

namespace DpackCollector.Services.Windows.MainMenu
{
    public class StorageTabService
    {
        private StorageTabController _controller;

        private CollectionTypeHelper CollectionTypeInstance => CollectionTypeHelper.Instance;

        public StorageTabService(StorageTabController controller)
        {
            _controller = controller;
        }

        public StorageTabViewModel GetViewModel()
        {
            StorageTabViewModel viewModel = new StorageTabViewModel
            {
                RequestedText = Strings.GetString(Strings.StringIndex.ScanTab_Requested),
            };

            // The helper both picks the storage scans and turns them into display entries; this
            // service adds nothing per entry.
            viewModel.ScanTypes = CollectionTypeInstance.BuildScanTypesForDisplay(CollectionTypeInstance.StorageScans());

            return viewModel;
        }
    }
}
