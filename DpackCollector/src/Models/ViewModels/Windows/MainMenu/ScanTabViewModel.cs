using DpackCollector.Utility.Enums;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DpackCollector.Models.ViewModels.Windows.MainMenu
{
    /// <summary>
    /// Backs the scan-category list. When selection goes through ChangeSelectedTab, only one
    /// category is marked selected.
    /// </summary>
    public class ScanTabViewModel : INotifyPropertyChanged
    {
        private CategoryTypeDisplay _selectedCategory;
        public ObservableCollection<CategoryTypeDisplay> CategoryList { get; set; }
        public CategoryTypeDisplay SelectedCategory
        {
            get { return _selectedCategory; }
            set { _selectedCategory = value; NotifyPropertyChanged("SelectedCategory"); }
        }

        /// <summary>
        /// Moves the selected flag from the current category to the one matching newSelected.
        /// SelectedCategory must already be set, and newSelected must be in CategoryList.
        /// </summary>
        public void ChangeSelectedTab(CollectionCategory newSelected)
        {
            // The old flag is cleared before the new one is set, so choosing the current category
            // again still leaves it selected.
            _selectedCategory.IsSelected = false;

            var tab = CategoryList.Where(w => w.Category == newSelected).FirstOrDefault();
            tab.IsSelected = true;
            SelectedCategory = tab;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// One entry in the category list. Only IsSelected raises change notifications, so later
    /// changes to the other properties do not reach a bound view.
    /// </summary>
    public class CategoryTypeDisplay : INotifyPropertyChanged
    {
        private bool _isSelected;

        //The Display name of the category. This is what is displayed on screen.
        public string CategoryName { get; set; }

        //This is the text that displays when the user is requested to scan Dossier or Squeeze or both
        public string RequestedText { get; set; }

        //This is the enum representation of a specific Category
        public CollectionCategory Category { get; set; }

        //Flag to indicate if analytics is requested to run for this category
        public bool IsRequested { get; set; }

        //Flag to disable clicking of this category
        public bool IsEnabled { get; set; }

        //Flag to indicate if this category is currently selected
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; NotifyPropertyChanged("IsSelected"); }
        }

        //Command to run when this category is clicked
        public System.Windows.Input.ICommand SwitchTab { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
