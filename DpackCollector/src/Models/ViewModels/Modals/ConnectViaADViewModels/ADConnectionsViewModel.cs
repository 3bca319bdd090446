/*
 * View model for the Active Directory auto-connect modal. It exposes the list of servers being
 * connected, an overall progress percentage, column and button captions, and the Skip and Continue
 * commands. OverallProgress and AutoConnectComplete raise PropertyChanged when set, so bound
 * controls refresh. The modal's background monitor writes OverallProgress from a worker thread.
 * The caption properties and commands are plain auto-properties with no notification, so they must
 * be set before the view binds to them.
 */
using DpackCollector.Controllers.Modals.Interfaces;
using DpackCollector.Models.ViewModels.Entities;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.ConnectViaADViewModels
{
    public class ADConnectionsViewModel : INotifyPropertyChanged, IConnectionViewModelModal
    {
        #region Properties

        /// <summary>
        /// These three members always read as 0 or an empty string and discard any value assigned
        /// to them, so bindings to them never change.
        /// </summary>
        public int Progress { get { return 0; } set {; } }
        public string ConnectingText { get { return ""; } set {; } }
        public string Status { get { return ""; } set {; } } 
        public string Title { get; set; }

        public string ServerColumnHeader { get; set; }
        public string ProgressColumnHeader { get; set; }
        public string StatusColumnHeader { get; set; }
        public string SkipServerColumnHeader { get; set; }

        public string CancelButtonText { get; set; }
        public string ContinueButtonText { get; set; }

        private int _overallProgress;
        public int OverallProgress
        {
            get
            {
                return this._overallProgress;
            }
            set
            {
                this._overallProgress = value;
                // Called on every write; the modal's monitor writes roughly every 100 ms while
                // connections are running.
                this.NotifyPropertyChanged();
            }
        }

        private bool _autoConnectComplete;
        public bool AutoConnectComplete
        {
            get
            {
                return this._autoConnectComplete;
            }
            set
            {
                this._autoConnectComplete = value;
                this.NotifyPropertyChanged();
            }
        }


        private ObservableCollection<ActiveDirectoryScanResultConnectionViewModel> _servers;
        public ObservableCollection<ActiveDirectoryScanResultConnectionViewModel> Servers
        {
            get
            {
                // Created lazily, so the getter never returns null, even after null has been
                // assigned through the setter.
                if (this._servers == null)
                {
                    this._servers = new ObservableCollection<ActiveDirectoryScanResultConnectionViewModel>();
                }
                return this._servers;
            }
            set
            {
                this._servers = value;
                // Only replacing the whole collection raises this notification; adding or removing
                // items is reported by the ObservableCollection itself.
                this.NotifyPropertyChanged();
            }
        }

        #endregion

        #region Commands
        /// <summary>
        /// The command objects are assigned by outside code; this class does not create them.
        /// </summary>
        public ICommand Skip { get; set; }
        public ICommand Continue { get; set; }

        #endregion


        #region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
