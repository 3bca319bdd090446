/*
 * Supplies the data protection tab with its localized requested-status text and its list of scan
 * types, which the collection type singleton builds from its data protection scans.
 */
using DotNetPLog;
using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Controllers.Windows.MainMenu;
using DpackCollector.Models.ViewModels.Windows.MainMenu;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Services.Windows.MainMenu
{
    public class DataProtectionService
    {
        private DataProtectionTabController _controller;

        /// <summary>
        /// Looked up on each access rather than cached, so both calls in GetViewModel go through
        /// the singleton's Instance.
        /// </summary>
        private CollectionTypeHelper CollectionTypeInstance
        {
            get { return SingeltonBase<CollectionTypeHelper>.Instance; }
        }

        public DataProtectionService(DataProtectionTabController controller)
        {
            _controller = controller;
        }

        public DataProtectionViewModel GetViewModel()
        {
            DataProtectionViewModel viewModel = new DataProtectionViewModel
            {
                RequestedText = Strings.GetString(Strings.StringIndex.ScanTab_Requested)
            };

            viewModel.ScanTypes = CollectionTypeInstance.BuildScanTypesForDisplay(CollectionTypeInstance.DataProtectionScans());
            return viewModel;
        }
    }
}
