/*
 * Adapts a VMware cluster descriptor into a selectable row. The display name and target type are
 * picked once at construction. The selection is stored directly on the descriptor, so the
 * descriptor itself carries the user's choice.
 */
using System.ComponentModel;

using Microsoft.Win32;
using DotNetPLog;
using DpackCollector.Controllers.Modals.Interfaces;
using DpackCollector.Utility.Enums;
using System.Windows;

namespace DpackCollector.Models.ViewModels.Entities
{
    public class VMwareClusterDescriptorViewModel : INotifyPropertyChanged
    {
        private VmwareClusterDescriptor _clusterDescriptor;
        public VMwareClusterDescriptorViewModel(VmwareClusterDescriptor clusterDescriptor)
        {
            // A non-empty ClusterName wins and sets CLUSTER; otherwise a non-empty DatacenterName
            // sets DATACENTER. If both are empty, or the descriptor is null, DisplayName stays
            // null and TargetType keeps its default value. For example, ClusterName "Prod" with
            // DatacenterName "DC1" gives DisplayName "Prod" and type CLUSTER.
            if (clusterDescriptor != null)
            {
                _clusterDescriptor = clusterDescriptor;

                if (!string.IsNullOrEmpty(clusterDescriptor.ClusterName))
                {
                    this.DisplayName = clusterDescriptor.ClusterName;
                    this.TargetType = DpackCollector.Utility.Enums.VMwareTargetType.CLUSTER;
                }
                else if (!string.IsNullOrEmpty(clusterDescriptor.DatacenterName))
                {
                    this.DisplayName = clusterDescriptor.DatacenterName;
                    this.TargetType = DpackCollector.Utility.Enums.VMwareTargetType.DATACENTER;
                }
            }
        }

        public VmwareClusterDescriptor ClusterDescriptor { get { return _clusterDescriptor; } }
        
        // used to get notified when the row is selected or deselecte
        public bool IsSelected
        {
            // Reads through to the descriptor on every access, so a change made directly on the
            // descriptor shows up here, but without a PropertyChanged event. With no descriptor it
            // always returns false.
            get
            {
                if (_clusterDescriptor == null)
                    return false;
                return _clusterDescriptor.Selected;
            }
            set
            {
                // With no descriptor the assigned value is discarded, but the notification still
                // fires, so a bound checkbox re-reads the value and falls back to false.
                if (_clusterDescriptor != null)
                    _clusterDescriptor.Selected = value;
                NotifyPropertyChanged();
            }
        }

        // used to display in the user interface
        public string DisplayName { get; private set; }
        public VMwareTargetType TargetType { get; private set; }

        #region INotifyPropertyChanged Member

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "") //this attribute allows you to omit the property name, 
                                                                                                                        // because it automatically generates it for you 
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion


    }

}
