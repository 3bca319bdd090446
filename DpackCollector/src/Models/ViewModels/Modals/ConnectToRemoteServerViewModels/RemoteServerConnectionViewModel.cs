/*
 * Backs a remote-server connection dialog with bindable state: an address field, a list of
 * protocol choices with the one currently ticked, and progress, status and in-progress values that
 * raise PropertyChanged whenever they are assigned. The five text properties in the interface
 * region and the three commands are plain auto-properties filled in from outside, so changing them
 * after binding raises no notification. The protocol collection and the address are created on
 * demand, so a binding never reads null from either.
 */
using DpackCollector.Models.Classes;
using DpackCollector.Models.ViewModels.Entities;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.ConnectToRemoteServerViewModels
{
    public class RemoteServerConnectionViewModel : INotifyPropertyChanged, Controllers.Modals.Interfaces.IConnectionViewModelModal
    {
        #region Fields
        private StringField _address;
        private System.Collections.ObjectModel.ObservableCollection<ProtocolViewModel> _protocols;
        private ProtocolViewModel _selectedProtocol;
        private bool _inProgress = false;
        private int _progress;
        private string _status;
        #endregion

        #region IConnectionViewModelModal Implementation

        public string Title { get; set; }
        public string ProtocolSelectionLabel { get; set; }
        public string ConnectButtonText { get; set; }
        public string CancelButtonText { get; set; }
        public string NoteText { get; set; }
        #endregion

        public System.Collections.ObjectModel.ObservableCollection<ProtocolViewModel> Protocols
        {
            get
            {
                // Created on first read, so a null passed to the setter is replaced by a new empty
                // collection on the next read, and that replacement raises no notification.
                if (_protocols == null)
                {
                    _protocols = new System.Collections.ObjectModel.ObservableCollection<ProtocolViewModel>();
                }
                return _protocols;
            }
            set
            {
                _protocols = value;
                NotifyPropertyChanged("Protocols");
            }
        }

        public ProtocolViewModel SelectedProtocol
        {
            get
            {
                // Recomputed on every read as the first protocol whose IsSelected is true, or null
                // when none is ticked. There is no setter and nothing in this class raises
                // PropertyChanged for it, so a view only sees a new choice when it reads the
                // property again.
                _selectedProtocol = Protocols.FirstOrDefault(x => x.IsSelected);
                return _selectedProtocol;
            }
        }

        public StringField Address
        {
            get
            {
                // Works the same way as Protocols: a fresh StringField is made on first read, and
                // again on the next read after null has been assigned.
                if (_address == null)
                {
                    _address = new StringField();
                }
                return _address;
            }
            set
            {
                _address = value;
                NotifyPropertyChanged("Address");
            }
        }

        public int Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                _progress = value;
                NotifyPropertyChanged("Progress");
            }
        }

        public string Status
        {
            get
            {
                return _status;
            }

            set
            {
                _status = value;
                NotifyPropertyChanged("Status");
            }
        }

        public string ConnectingText
        {
            get
            {
                // connecting text should be blank
                return "";
            }
            set
            {
                // Do nothing
                return;
            }
        }

        public bool InProgress
        {
            get
            {
                return _inProgress;
            }

            set
            {
                _inProgress = value;
                NotifyPropertyChanged("InProgress");
            }
        }

        public ICommand SelectProtocol { get; set; }
        public ICommand ConnectToServer { get; set; }
        public ICommand Cancel { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. Every setter passes its own
        /// property name as a literal, so the CallerMemberName default is never used.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
