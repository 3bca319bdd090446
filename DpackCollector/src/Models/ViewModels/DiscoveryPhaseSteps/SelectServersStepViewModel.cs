/*
 * Backs the server-and-disk selection step: it holds display texts, the commands the view binds
 * to, and one collection of DiskViewModel entries from which every other list and count is
 * derived. SharedDisks and LocalDisks are rebuilt from that collection each time they are read, by
 * grouping entries on Disk.ClusterId. Reading CountSummary runs SetCountSummary, which also
 * rewrites the six count properties and can switch the view from the target list to the compact
 * view. Replacing Disks raises change notices for LocalDisks, SharedDisks and CountSummary so
 * bindings read them again.
 */
namespace DpackCollector.Models.ViewModels.DiscoveryPhaseSteps
{
    using DotNetPLog;
    using DpackCollector.Models.ViewModels.Entities;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows.Input;

    public class SelectServersStepViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Created on first read by the Disks getter; the SharedDisks and LocalDisks getters also
        /// put a new empty collection here when it is null or has no items.
        /// </summary>
        private ObservableCollection<DiskViewModel> _disks;
        private TimeSpan _selectedDuration;
        private ObservableCollection<KeyValuePair<TimeSpan, string>> _durationOptions;
        private bool _showTargetList;
        private bool _showCompactView;
        private long _physicalMachinesCount;
        private long _hypervisorsCount;
        private long _virtualMachinesCount;
        private long _guestVMCount;
        private long _diskCount;
        private long _clusterDiskCount;

        public string Title { get; set; }
        public string AddRemoteServerButtonText { get; set; }
        public string AddLocalSystemButtonText { get; set; }
        public string SearchADButtonText { get; set; }
        public string ImportServerListText { get; set; }
        public string ServerDiskColumnHeader { get; set; }
        public string ServerTypeColumnHeader { get; set; }
        public string OperatingSystemColumnHeader { get; set; }
        public string CpuCountColumnHeader { get; set; }
        public string NoTargetsText { get; set; }
        public string LocalDiskGroupText { get; set; }
        public string SharedDiskGroupText { get; set; }
        public string RemoveButtonText { get; set; }
        public string BackButtonText { get; set; }
        public string DurationDropDownLabel { get; set; }
        public string StartCaptureButtonText { get; set; }
        public string PhysicalMachinesText { get; set; }
        public string HypervisorsText { get; set; }
        public string VirtualMachinesText { get; set; }
        public string GuestVMText { get; set; }
        public string DiskText { get; set; }
        public string ClusterDiskText { get; set; }
        public string TargetCountSelected { get; set; }
        /// <summary>
        /// These six counts are written by SetCountSummary whenever CountSummary is read, and each
        /// setter raises PropertyChanged under its own name through CallerMemberName.
        /// </summary>
        public long PhysicalMachinesCount
        {
            get
            {
                return _physicalMachinesCount;
            }
            set
            {
                _physicalMachinesCount = value;
                this.NotifyPropertyChanged();
            }
        }
        public long HypervisorsCount
        {
            get
            {
                return _hypervisorsCount;
            }
            set
            {
                _hypervisorsCount = value;
                this.NotifyPropertyChanged();
            }
        }
        public long VirtualMachinesCount
        {
            get
            {
                return _virtualMachinesCount;
            }
            set
            {
                _virtualMachinesCount = value;
                this.NotifyPropertyChanged();
            }
        }
        public long GuestVMCount
        {
            get
            {
                return _guestVMCount;
            }
            set
            {
                _guestVMCount = value;
                this.NotifyPropertyChanged();
            }
        }
        public long DiskCount
        {
            get
            {
                return _diskCount;
            }
            set
            {
                _diskCount = value;
                this.NotifyPropertyChanged();
            }
        }
        public long ClusterDiskCount
        {
            get
            {
                return _clusterDiskCount;
            }
            set
            {
                _clusterDiskCount = value;
                this.NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Setting this also sets ShowCompactView to the opposite value, so the compact-view notice
        /// fires before this one; setting ShowCompactView alone leaves this flag unchanged.
        /// </summary>
        public bool ShowTargetList
        {
            get
            {
                return _showTargetList;
            }
            set
            {
                _showTargetList = value;
                ShowCompactView = !_showTargetList;
                this.NotifyPropertyChanged();
            }
        }
        public bool ShowCompactView
        {
            get
            {
                return _showCompactView;
            }
            set
            {
                _showCompactView = value;
                this.NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The getter has side effects: it recalculates all counts through SetCountSummary, raises
        /// a notice for each count property, and may set ShowTargetList to false.
        /// </summary>
        public string CountSummary
        {
            get
            {
                return SetCountSummary();
            }
        }

        /// <summary>
        /// Only replacing the collection raises the dependent notices; adding or removing items in
        /// the existing collection does not refresh LocalDisks, SharedDisks or CountSummary.
        /// </summary>
        public ObservableCollection<DiskViewModel> Disks
        {
            get
            {
                if (_disks == null)
                {
                    _disks = new ObservableCollection<DiskViewModel>();
                }

                return _disks;
            }
            set
            {
                _disks = value;
                this.NotifyPropertyChanged();
                this.NotifyPropertyChanged("LocalDisks");
                this.NotifyPropertyChanged("SharedDisks");
                this.NotifyPropertyChanged("CountSummary");
            }
        }

        /// <summary>
        /// Builds a new collection that holds, for each ClusterId seen more than once, the second
        /// entry with that id; entries with a null Disk are skipped. Example: ids 5, 5, 5, 7 give
        /// one item, the second entry with id 5.
        /// </summary>
        public ObservableCollection<DiskViewModel> SharedDisks
        {
            get
            {
                if (_disks == null || _disks.Count < 1) { _disks = new ObservableCollection<DiskViewModel>(); }

                var diskDictionary = new Dictionary<uint, DiskViewModel>();
                var dupes = new Dictionary<uint, DiskViewModel>();
                Disk disk;
                foreach (var item in _disks)
                {
                    if (item.Disk != null)
                    {
                        disk = item.Disk;

                        // The first entry for an id only goes into diskDictionary. The second one
                        // lands in dupes, and any later ones are ignored.
                        if (!diskDictionary.ContainsKey(disk.ClusterId))
                        {
                            diskDictionary.Add(disk.ClusterId, item);
                        }
                        else if (!(dupes.ContainsKey(disk.ClusterId)))
                        {
                            dupes.Add(disk.ClusterId, item);
                        }
                    }
                }

                var sharedDisks = dupes.Select(x => x.Value);
                return new ObservableCollection<DiskViewModel>(sharedDisks);
            }
        }
        /// <summary>
        /// When ShowTargetList is true, this builds a new collection by toggling each ClusterId in
        /// and out of a dictionary. Ids 5, 5, 7 leave only 7, and ids 5, 5, 5 leave the third entry
        /// with id 5. When ShowTargetList is false, it returns the _disks instance itself, with
        /// every entry included.
        /// </summary>
        public ObservableCollection<DiskViewModel> LocalDisks
        {
            get
            {
                if (_disks == null || _disks.Count < 1) { _disks = new ObservableCollection<DiskViewModel>(); }

                if (ShowTargetList)
                {
                    var diskDictionary = new Dictionary<uint, DiskViewModel>();
                    Disk disk;
                    foreach (var item in _disks)
                    {
                        if (item.Disk != null)
                        {
                            disk = item.Disk;

                            if (!diskDictionary.ContainsKey(disk.ClusterId))
                            {
                                diskDictionary.Add(disk.ClusterId, item);
                            }
                            else
                            {
                                // A repeat of an id removes it, so a later occurrence of that id
                                // adds it back.
                                diskDictionary.Remove(disk.ClusterId);
                            }
                        }
                    }

                    var localDisks = diskDictionary.Select(x => x.Value);
                    return new ObservableCollection<DiskViewModel>(localDisks);
                }
                else
                {
                    return _disks;
                }
            }
        }

        /// <summary>
        /// Has no default and stays null until it is assigned.
        /// </summary>
        public ObservableCollection<KeyValuePair<TimeSpan, string>> DurationOptions
        {
            get
            {
                return _durationOptions;
            }
            set
            {
                _durationOptions = value;
                this.NotifyPropertyChanged();
            }
        }

        public TimeSpan SelectedDuration
        {
            get
            {
                return _selectedDuration;
            }
            set
            {
                _selectedDuration = value;
                this.NotifyPropertyChanged();
            }
        }

        public ICommand AddLocalSystem { get; set; }
        public ICommand StartAddRemoteSystemModalProcess { get; set; }
        public ICommand StartActiveDirectorySearchProcess { get; set; }
        public ICommand StartImportServerListProcess { get; set; }
        public ICommand SelectServer { get; set; }
        public ICommand SelectDisk { get; set; }
        public ICommand RemoveDisks { get; set; }
        public ICommand StartCapture { get; set; }
        public ICommand GoBack { get; set; }

        /// <summary>
        /// Walks the entries that have a non-null Disk and Server and counts each distinct server
        /// Id once. The classification checks HostsVMs first, so a virtual machine that hosts VMs
        /// counts as a hypervisor, and only hypervisors add to the guest VM total. With no entries,
        /// every count is zero, and they are still written to the properties.
        /// </summary>
        public string SetCountSummary()
        {
            var serverCount = 0;
            var serverTotal = 0;
            var physicalCount = (long)0;
            var hypervisorCount = (long)0;
            var virtualCount = (long)0;
            var guestVmCount = (long)0;
            var diskTotal = (long)0;
            var clusterDiskTotal = (long)0;

            if (_disks != null)
            {
                var servers = _disks.Where(x => x.Disk != null && x.Disk.Server != null);

                // Count() runs the filter over _disks; the query is evaluated again by each later
                // enumeration and by the per-server Count call.
                if (servers != null && servers.Count() > 0)
                {
                    var serverList = servers.Select(x => x.Disk.Server);

                    if (serverList != null)
                    {
                        var serverIds = new List<uint>();

                        foreach (var server in serverList)
                        {
                            // A server reached through several disk entries is counted only on its
                            // first appearance.
                            if (!serverIds.Contains(server.Id))
                            {
                                if (server.HostsVMs)
                                {
                                    hypervisorCount++;
                                    guestVmCount += server.GuestVMCount;
                                }
                                else if (server.IsVirtual)
                                {
                                    virtualCount++;
                                }
                                else
                                {
                                    physicalCount++;
                                }

                                // serverTotal accumulates the listed disks of every distinct server.
                                serverTotal += servers.Count(x => x.Disk.Server.Id == server.Id);
                                // Disk totals come from the server's own Disks list, not only the
                                // listed entries. Example: ClusterIds 1, 2, 2 give one group of
                                // size 1 and one of size 2, so DiskCount gains 1 and
                                // ClusterDiskCount gains 1.
                                var diskTotals = server.Disks.GroupBy(g => g.ClusterId);
                                var singleDiskCounts = diskTotals.Where(w => w.Count() == 1).Count();
                                diskTotal += singleDiskCounts;
                                clusterDiskTotal += (diskTotals.Count() - singleDiskCounts);
                                serverIds.Add(server.Id);
                            }
                        }

                        serverCount = serverIds.Count;
                    }
                }
            }

            // In the format call below, serverCount is argument 0 and serverTotal is argument 1.
            string summary = Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_ServerAndDiskCountSummary);

            // At 100 or more distinct servers, the target list is turned off, which turns the
            // compact view on; this method never turns the list back on.
            if (serverCount >= 100)
            {
                ShowTargetList = false;
            }

            // Each assignment raises PropertyChanged even when the value is unchanged.
            PhysicalMachinesCount = physicalCount;
            HypervisorsCount = hypervisorCount;
            VirtualMachinesCount = virtualCount;
            GuestVMCount = guestVmCount;
            DiskCount = diskTotal;
            ClusterDiskCount = clusterDiskTotal;

            return string.Format(summary, serverCount, serverTotal);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no argument, the caller's property name is filled in; the Disks setter passes names
        /// explicitly to announce the properties derived from it.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
