/*
 * Presents one collection target to the interface. The Target constructor copies the name and
 * handle and maps the target's protocol onto the TargetProtocol enum. AddDisksAndServers
 * accumulates disks and their servers in two dictionaries that start as null, and ServerCount,
 * DiskCount and Type are all derived from those dictionaries. RemoveDisks drops disks by handle,
 * and IsIncludedIn matches this target against a list by handle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using DotNetPLog;
using DpackCollector.Enums;

namespace DpackCollector.Models.ViewModels.Entities
{
    public class TargetViewModel: INotifyPropertyChanged
    {
        /// <summary>
        /// Keyed by disk handle and created on the first added disk; null means no disks have been
        /// added yet.
        /// </summary>
        private Dictionary<IntPtr, Disk> _disks;
        /// <summary>
        /// Keyed by server Id, so a server reached through several disks is stored once.
        /// </summary>
        private Dictionary<UInt32, Server> _servers;

        public TargetViewModel()
        { }

        public TargetViewModel(string name)
        {
            Name = name;
        }

        /// <summary>
        /// With a null target, Name stays null, the handle stays IntPtr.Zero and Protocol keeps its
        /// default value.
        /// </summary>
        public TargetViewModel(Target target)
        {
            if (target != null)
            {
                Name = target.Name;
                _handle = target.Handle;

                // Each listed protocol maps to one TargetProtocol value. Any other value throws,
                // so adding a protocol type requires a new case here.
                switch (target.Protocol)
                {
                    case TargetProtocolType.TARGET_WMI:
                        Protocol = TargetProtocol.PLOG_ADD_TARGET_WMI;
                        break;
                    case TargetProtocolType.TARGET_SSH:
                        Protocol = TargetProtocol.PLOG_ADD_TARGET_SSH;
                        break;
                    case TargetProtocolType.TARGET_VMWARE:
                        Protocol = TargetProtocol.PLOG_ADD_TARGET_VMWARE;
                        break;
                    case TargetProtocolType.TARGET_PDH:
                        Protocol = TargetProtocol.PLOG_TARGET_PDH;
                        break;
                    case TargetProtocolType.TARGET_TEST:
                        Protocol = TargetProtocol.PLOG_TARGET_TEST;
                        break;
                    case TargetProtocolType.TARGET_XTREMIO:
                        Protocol = TargetProtocol.PLOG_TARGET_XTREMIO;
                        break;
                    case TargetProtocolType.TARGET_UNITY:
                        Protocol = TargetProtocol.PLOG_TARGET_UNITY;
                        break;
                    case TargetProtocolType.TARGET_ISILON:
                        Protocol = TargetProtocol.PLOG_TARGET_ISILON;
                        break;
                    case TargetProtocolType.TARGET_VNX:
                        Protocol = TargetProtocol.PLOG_TARGET_VNX;
                        break;
                    case TargetProtocolType.TARGET_VMAX1_2:
                        Protocol = TargetProtocol.PLOG_TARGET_VMAX1_2;
                        break;
                    case TargetProtocolType.TARGET_VMAX3:
                        Protocol = TargetProtocol.PLOG_TARGET_VMAX3;
                        break;
                    case TargetProtocolType.TARGET_AVAMAR:
                        Protocol = TargetProtocol.PLOG_TARGET_AVAMAR;
                        break;
                    case TargetProtocolType.TARGET_NETWORKER:
                        Protocol = TargetProtocol.PLOG_TARGET_NETWORKER;
                        break;
                    case TargetProtocolType.TARGET_NETBACKUP:
                        Protocol = TargetProtocol.PLOG_TARGET_NETBACKUP;
                        break;
                    case TargetProtocolType.TARGET_DATADOMAIN:
                        Protocol = TargetProtocol.PLOG_TARGET_DATADOMAIN;
                        break;
                    case TargetProtocolType.TARGET_NETAPP:
                        Protocol = TargetProtocol.PLOG_TARGET_NETAPP;
                        break;
                    case TargetProtocolType.TARGET_COMMVAULT:
                        Protocol = TargetProtocol.PLOG_TARGET_COMMVAULT;
                        break;
                    case TargetProtocolType.TARGET_TSM:
                        Protocol = TargetProtocol.PLOG_TARGET_TSM;
                        break;
                    case TargetProtocolType.TARGET_VEEAM:
                        Protocol = TargetProtocol.PLOG_TARGET_VEEAM;
                        break;

                    default:
                        throw new InvalidOperationException("Unhandled target type: " + target.Protocol);
                }
            }
        }

        public string Name { get; set; }
        public TargetProtocol Protocol { get; set; }

        public int ServerCount
        {
            get
            {
                if (_servers == null)
                    return 0;

                return _servers.Count;
            }
        }

        public int DiskCount
        {
            get
            {
                if (_disks == null)
                    return 0;

                return _disks.Count;
            }
        }

        /// <summary>
        /// Classified from whichever server the dictionary enumerates first, and null while there
        /// are no servers. A server that hosts VMs is reported as HYPERVISOR even if it is also
        /// virtual.
        /// </summary>
        public TargetType? Type
        {
            get
            {
                if (_servers == null || _servers.Count < 1)
                    return null;

                Server server = _servers.FirstOrDefault().Value;

                if (server.HostsVMs)
                    return TargetType.HYPERVISOR;

                return server.IsVirtual
                  ? TargetType.VIRTUAL
                  : TargetType.PHYSICAL;
            }
        }

        private TargetStatus _status;

        public TargetStatus Status
        {
            get { return _status; }
            set
            {
                _status = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Set only by the Target constructor; the other constructors leave it as IntPtr.Zero.
        /// </summary>
        private IntPtr _handle;

        public IntPtr Handle
        {
            get
            {
                return _handle;
            }
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// Merges disks into this target without replacing the ones it already holds. A null or
        /// empty array returns before any notification.
        /// </summary>
        public void AddDisksAndServers(Disk[] disks)
        {
            if (disks == null || disks.Length < 1)
                return;

            foreach (Disk disk in disks)
            {
                if (_disks == null)
                    _disks = new Dictionary<IntPtr, Disk>();

                // A repeated handle keeps the disk stored first and ignores the new one.
                if (!_disks.ContainsKey(disk.Handle))
                    _disks.Add(disk.Handle, disk);

                if (disk.Server != null)
                {
                    // A target with no name takes the name of the first server seen on an added
                    // disk.
                    if (string.IsNullOrEmpty(Name))
                        Name = disk.Server.Name;

                    if (_servers == null)
                        _servers = new Dictionary<uint, Server>();

                    // For example, three disks spread over two servers give DiskCount 3 and
                    // ServerCount 2.
                    if (!_servers.ContainsKey(disk.Server.Id))
                        _servers.Add(disk.Server.Id, disk.Server);
                }
            }

            // Raised once after the whole batch, so bound views re-read the derived values a
            // single time.
            NotifyPropertyChanged("ServerCount");
            NotifyPropertyChanged("DiskCount");
            NotifyPropertyChanged("Type");
        }

        /// <summary>
        /// Only disks are removed. Servers stay in place, so ServerCount and Type are unchanged,
        /// and no change notification is raised.
        /// </summary>
        public void RemoveDisks(Disk[] disks)
        {
            if (disks == null || _disks == null)
                return;

            foreach (Disk disk in disks)
                if (_disks.ContainsKey(disk.Handle))
                    _disks.Remove(disk.Handle);
        }


        /// <summary>
        /// Returns true when any engine target has the same handle as this one, and false for a
        /// null or empty list.
        /// </summary>
        public bool IsIncludedIn(List<Target> engineTargets)
        {
            if (engineTargets == null || engineTargets.Count < 1)
                return false;

            var result = engineTargets.FirstOrDefault(x => x.Handle == Handle);
            return (result != null);
        }
    }
}
