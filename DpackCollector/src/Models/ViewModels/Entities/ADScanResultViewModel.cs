/*
 * Wraps one server found in an Active Directory scan as a selectable row. The constructor copies
 * the server's name and operating system into display properties and starts the selection from the
 * description's auto-connect flag. Only IsSelected raises PropertyChanged, and the copied strings
 * are not refreshed if the description changes afterwards.
 */
using System;
using System.ComponentModel;

using Microsoft.Win32;
using DotNetPLog;
using DpackCollector.Controllers.Modals.Interfaces;
using DpackCollector.Utility.Enums;
using System.Windows;

namespace DpackCollector.Models.ViewModels.Entities
{
    public class ADScanResultViewModel : INotifyPropertyChanged
    {
        private ServerDescriptionFromActiveDirectory _serverDescription;
        private bool _isSelected;


        public ADScanResultViewModel(ServerDescriptionFromActiveDirectory serverDescription)
        {
            // The scanned description is kept and exposed read-only through ServerDescription, so
            // code holding a row can reach the entry behind it. A null description throws a
            // NullReferenceException on the next line.
            _serverDescription = serverDescription;
            // This goes through the IsSelected setter, which raises PropertyChanged during
            // construction before any handler can be attached.
            IsSelected = serverDescription.TryToAutoConnectThisServer;
            ServerName = serverDescription.Name;
            OperatingSystem = serverDescription.OperatingSystem;
        }

        public ServerDescriptionFromActiveDirectory ServerDescription { get { return _serverDescription; } }

        // used to get notified when the row is selected or deselecte
        public bool IsSelected
        {
            get { return _isSelected; }
            set 
            { 
                _isSelected = value;                
                NotifyPropertyChanged();
            }
        }

        // used to display in the user interface
        public string ServerName { get; set; }
        public string OperatingSystem { get; set; }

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
