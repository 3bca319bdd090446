/*
 * Controls the main menu window. On construction it places the header panel and its tab content
 * into the window. Starting a collection hides the collection-type choice at child 0 of grdScanTab
 * and appends the process layout after it. Resetting removes that layout, or rebuilds the upload
 * tab for upload kits, and then always re-enables the other tabs. The methods that end or reset a
 * collection use _collectorProcessController, so BeginCollectorProcess has to come first.
 */
using DpackCollector.Controllers.Windows.MainMenu;
using DpackCollector.Controls.Windows;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Services.Windows;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Windows
{
    /// <summary>
	/// Controller of the Main Menu
	/// </summary>
	public class MainMenuController : Base.WindowControllerBase<MainMenuWindow, MainMenuService>
    {
        private HeaderController _headerController;
        /// <summary>
        /// This is created per collection in BeginCollectorProcess. It is null until then, and
        /// again after a reset for any type other than Optical Prime.
        /// </summary>
        private CollectorProcessController _collectorProcessController;

        public MainMenuController() : base(new MainMenuWindow())
        {
            InitializeControllers();
        }

        public MainMenuWindow GetWindow()
        {
            return _window;
        }

        public void InitializeEndingPhase(ProgressStatus status, CollectorRunOutputOptions output)
        {
            _collectorProcessController.InitializeEndingPhase(status, output);
        }

        public void BeginCollectorProcess(CollectionType type)
        {
            AppRunner.Settings.CurrentCollectionType = type;
            _collectorProcessController = new CollectorProcessController();
            HideCollectionType();
            // The collection-type choice from HeaderTabContentController sits at index 0, so this
            // layout becomes index 1, which ResetCollectorProcess removes.
            _headerController.HeaderContent.grdScanTab.Children.Add(_collectorProcessController.BaseCollectorLayout);
        }

        public void ResetCollectorProcess(CollectorRunOutputOptions type)
        {
            if (type != CollectorRunOutputOptions.UploadKit)
            {
                // For Optical Prime the process controller and the progress controller setting are
                // kept, while for other types both are set to null.
                if (AppRunner.Settings.CurrentCollectionType != CollectionType.OpticalPrime)
                {
                    AppRunner.Settings.CollectorRunProgressController = null;
                    _collectorProcessController = null;
                }
                _headerController.HeaderContent.grdScanTab.Children.RemoveAt(1);
                ShowCollectionType();
            }
            else
            {
                // Upload kits never add a layout to grdScanTab. The upload tab's step panels are
                // rebuilt instead.
                _headerController.ReinitializeUploadTab();
            }
            AppRunner.EnableNonSelectedTabs();
        }

        public void HideCollectorProcessHeader()
        {
            _collectorProcessController.HideCollectorProcessHeader();
        }

        public void DisableNonSelectedTabs()
        {
            _headerController.DisableNonSelectedTabs();
        }

        public void EnableNonSelectedTabs()
        {
            _headerController.EnableNonSelectedTabs();
        }

        public void Hide()
        {
            _window.Hide();
        }

        public void HideCollectionType()
        {
            // Hidden keeps the control's layout space while making it invisible, unlike Collapsed.
            _headerController.HeaderContent.grdScanTab.Children[0].Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Initialize the MainMenu Controllers
        /// </summary>
        private void InitializeControllers()
        {
            // The header panel and its tab content come from the same controller but go into two
            // different window grids.
            _headerController = new HeaderController();
            _window.grdHeader.Children.Add(_headerController.Panel);
            _window.grdHeaderContent.Children.Add(_headerController.HeaderContent);
        }

        private void ShowCollectionType()
        {
            _headerController.HeaderContent.grdScanTab.Children[0].Visibility = System.Windows.Visibility.Visible;
        }
    }
}
