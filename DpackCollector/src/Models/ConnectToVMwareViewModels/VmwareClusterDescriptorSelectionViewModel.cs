/*
 * Holds the state a cluster or datacenter selection dialog binds to: display texts, a list of
 * per-target row view models, an all-selected flag, and command slots for toggling rows and
 * closing the dialog. The texts and commands are plain auto-properties set from outside. Only
 * AllClustersSelected and Clusters raise PropertyChanged when they are assigned.
 */
using DpackCollector.Models.ViewModels.Entities;
using System.Collections.ObjectModel;

using System.ComponentModel;
using System.Windows.Input;

namespace DpackCollector.Models.ConnectToVMwareViewModels
{
    public class VmwareClusterDescriptorSelectionViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<VMwareClusterDescriptorViewModel> _clusters;

        public VmwareClusterDescriptorSelectionViewModel()
        {

        }
        public string Title { get; set; }
        public string Notes { get; set; }

        private bool _allClustersSelected;
        /// <summary>
        /// Setting this flag only stores it and raises a change notification; it does not change
        /// the IsSelected value of any entry in Clusters.
        /// </summary>
        public bool AllClustersSelected 
        {
            get
            {
                return _allClustersSelected;
            }
            set
            {
                _allClustersSelected = value;
                NotifyPropertyChanged();
            }
        }
        public string NameColumnHeader { get; set; }
        public string TargetTypeColumnHeader { get; set; }

        public ObservableCollection<VMwareClusterDescriptorViewModel> Clusters
        {
            get
            {
                // Created lazily, so the getter never returns null. If null is assigned later, the
                // next read replaces it with a fresh empty collection.
                if (_clusters == null)
                {
                    _clusters = new ObservableCollection<VMwareClusterDescriptorViewModel>();
                }
                return _clusters;
            }
            set
            {
                _clusters = value;
                NotifyPropertyChanged();
            }
        }

        public ICommand ToggleClusterIsSelected { get; set; }
        public ICommand ToggleAllClustersSelected { get; set; }

        public ICommand OK { get; set; }
        public string OkButtonText { get; set; }
        public ICommand Cancel { get; set; }
        public string CancelButtonText { get; set; }

        #region INotifyPropertyChanged Member

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "") //this attribute allows you to omit the property name, 
        // because it automatically generates it for you 
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
