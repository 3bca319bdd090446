/*
 * Builds the scan tab's category list from CollectionCategoryHelper, with one display entry per
 * category carrying its requested and enabled flags, a localized name and a command that switches
 * tabs. The first entry starts out selected. TabChange keeps the tab control's index and the view
 * model's selection in step.
 */
using System;
using System.Linq;
using System.Text;
using DpackCollector.Controllers.Windows.MainMenu;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Windows.MainMenu;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;
using DotNetPLog;

namespace DpackCollector.Services.Windows.MainMenu
{
    public class ScanTabService : BaseModalService
    {
        private ScanTabController _controller;

        private CollectionCategoryHelper CollectionCategoryInstance => CollectionCategoryHelper.Instance;

        public ScanTabService(ScanTabController controller)
        {
            _controller = controller;
        }

        public ScanTabViewModel GetViewModel()
        {
            ScanTabViewModel viewModel = new ScanTabViewModel();

            //setup the category list    
            viewModel.CategoryList = new System.Collections.ObjectModel.ObservableCollection<CategoryTypeDisplay>();

            foreach (var category in CollectionCategoryInstance.CategoryList())
            {
                CategoryTypeDisplay newDisplay = new CategoryTypeDisplay()
                {
                    RequestedText = Strings.GetString(Strings.StringIndex.ScanTab_Requested),
                    IsRequested = CollectionCategoryInstance.IsRequested(category),
                    Category = category,
                    IsEnabled = CollectionCategoryInstance.IsEnabled(category)
                };

                // Names are found by convention: a category named Foo becomes the key ScanTab_Foo,
                // parsed case-insensitively into a StringIndex member. When no such member exists,
                // the entry shows NOT FOUND.
                var stringCheck = $"ScanTab_{category}";
                if (Enum.TryParse<Strings.StringIndex>(stringCheck, true, out var categoryName))
                {
                    newDisplay.CategoryName = Strings.GetString(categoryName);
                }
                else
                {
                    newDisplay.CategoryName = "NOT FOUND";
                }

                // The lambda captures this iteration's category, so each entry switches to its own
                // tab.
                newDisplay.SwitchTab = new RelayCommand(x => TabChange(viewModel, category));

                viewModel.CategoryList.Add(newDisplay);
            }


            // CategoryList() must yield at least one category; otherwise firstDisplay is null and
            // setting IsSelected throws.
            var firstDisplay = viewModel.CategoryList.FirstOrDefault();
            firstDisplay.IsSelected = true;
            viewModel.SelectedCategory = firstDisplay;

            return viewModel;
        }

        /// <summary>
        /// Sets the scan tab control's index from MapEnumToTab, then updates the view model's
        /// selection to match.
        /// </summary>
        private void TabChange(ScanTabViewModel viewModel, CollectionCategory value)
        {
            //change the data binding
            _controller.ScanTabContentController.ScanTabContent.scanTabControl.SelectedIndex = CollectionCategoryInstance.MapEnumToTab(value);
            viewModel.ChangeSelectedTab(value);
        }

    }
}
