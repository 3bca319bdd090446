/*
 * Binds a disk entry and its owning server to the UI. DiskViewModel keeps a Disk, a selection flag
 * and a ServerViewModel built from the disk's Server. ServerViewModel adds selection, protocol and
 * connection type for that server. Assigning Disk rebuilds or clears the server wrapper, then
 * announces Disk, IsSelected and ServerViewModel together so the view refreshes all three.
 */
using System.ComponentModel;
using DpackCollector.Controllers.Modals.Interfaces;
using DpackCollector.Utility.Enums;
using System.Windows;
using Microsoft.Win32;
using DotNetPLog;

namespace DpackCollector.Models.ViewModels.Entities
{
    public class DiskViewModel : INotifyPropertyChanged
    {
        private Disk _disk;

        private ServerViewModel _serverViewModel;
        /// <summary>
        /// There are three cases. A null disk clears the selection and drops the server wrapper. A
        /// disk with no Server drops only the wrapper and keeps IsSelected. Otherwise the existing
        /// wrapper is reused, or created if absent, and pointed at the new Server. Example:
        /// replacing disk A on server S1 with disk B on server S2 keeps the same ServerViewModel
        /// instance with its Server set to S2, and its IsSelected, Protocol and ConnectionType are
        /// unchanged.
        /// </summary>
        public Disk Disk { get { return _disk; } 
            set 
            { 
                _disk = value;
                //clean out server on nulled out disk
                if (value == null)
                {
                    IsSelected = false;
                    ServerViewModel = null;

                }
                else if (value.Server == null)
                {
                    ServerViewModel = null;
                }
                else
                {
                    if (ServerViewModel == null)
                        ServerViewModel = new ServerViewModel();
                    ServerViewModel.Server = value.Server;
                }
                // In the reuse case, raising ServerViewModel is what makes bindings that go
                // through it re-read the new Server, because Server does not raise its own change
                // event.
                NotifyPropertyChanged();
                NotifyPropertyChanged("IsSelected");
                NotifyPropertyChanged("ServerViewModel");
            } 
        }
       

        private bool _isSelected;
        public ServerViewModel ServerViewModel
        {
            get { return _serverViewModel; }
            set
            {
                _serverViewModel = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged();
            }
        }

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

    
    public class ServerViewModel : INotifyPropertyChanged
    {
        #region UpdateableItems

        /// <summary>
        /// Server, Protocol and ConnectionType are plain auto-properties; only IsSelected raises
        /// PropertyChanged in this class.
        /// </summary>
        public Server Server { get; set; }
        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged();
            }
        }

        public TargetProtocol? Protocol { get; set; }
        public ConnectionType ConnectionType { get; set; }

        #endregion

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
