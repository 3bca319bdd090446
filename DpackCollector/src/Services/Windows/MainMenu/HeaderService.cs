/*
 * Builds the main menu header's view model with localized tab captions and wires each header
 * button. Three buttons switch tabs, one opens the help page in a browser and one launches the web
 * portal. The view model is kept so that later calls can enable or disable the tabs that are not
 * selected.
 */
using System.Text;
using DpackCollector.Controllers.Windows.MainMenu;
using DpackCollector.Helper;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Windows.MainMenu;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;
using DpackCollector.Utility.Helper;
using DotNetPLog;

namespace DpackCollector.Services.Windows.MainMenu
{
    public class HeaderService : BaseModalService
    {
        private HeaderController _controller;

        /// <summary>
        /// Set by GetViewModel and used by DisableNonSelectedTabs and EnableNonSelectedTabs, so
        /// calling either of those first throws NullReferenceException.
        /// </summary>
        private HeaderViewModel _viewModel;

        private MainMenuButtonTabHelper MainMenuButtonInstance => MainMenuButtonTabHelper.Instance;

        public HeaderService(HeaderController controller)
        {
            _controller = controller;
        }

        public HeaderViewModel GetViewModel()
        {
            // The Collection tab is selected by default on the view model only; the tab control's
            // index is set only when a tab command runs.
            HeaderViewModel viewModel = new HeaderViewModel
            {
                Scans = Strings.GetString(Strings.StringIndex.Header_Scans),
                UploadSiokit = Strings.GetString(Strings.StringIndex.Header_UploadSiokit),
                Help = Strings.GetString(Strings.StringIndex.Header_Help),
                About = Strings.GetString(Strings.StringIndex.Header_About),
                WebPortal = Strings.GetString(Strings.StringIndex.Header_WebPortal),
            };

            //set Defaults
            viewModel.ChangeSelectedTab(MainMenuButtonTab.Collection);

            //setup Commands
            viewModel.ScanTab = new RelayCommand(x => TabChange(viewModel, MainMenuButtonTab.Collection));
            viewModel.UploadSiokitTab = new RelayCommand(x => TabChange(viewModel, MainMenuButtonTab.UploadSiokit));
            viewModel.HelpTab = new RelayCommand(x => GoToHelpPage());
            viewModel.AboutTab = new RelayCommand(x => TabChange(viewModel, MainMenuButtonTab.About));
            viewModel.WebPortalTab = new RelayCommand(x => MetaFileHelper.LaunchWebPortal());

            _viewModel = viewModel;

            return viewModel;
        }

        public void DisableNonSelectedTabs()
        {
            _viewModel.DisableNonSelectedTabs();
        }

        public void EnableNonSelectedTabs()
        {
            _viewModel.EnableNonSelectedTabs();
        }


        /// <summary>
        /// Moves the tab control to the index that MapEnumToTab gives for the tab, then updates the
        /// view model's selection, so the visible page and the highlighted header button stay in
        /// step.
        /// </summary>
        private void TabChange(HeaderViewModel viewModel, MainMenuButtonTab value)
        {
            //change the data binding
            _controller.HeaderContent.mainMenuTabControl.SelectedIndex = MainMenuButtonInstance.MapEnumToTab(value);
            viewModel.ChangeSelectedTab(value);
        }

        private void GoToHelpPage()
        {
            DpackCollector.Utility.Launcher.LaunchBrowser("https://support.example");
        }
    }
}
