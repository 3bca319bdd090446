/*
 * Drives a modal shown while connecting to servers from a list and implements
 * IConnectionViewModelModal. Three values, ConnectingText, Progress and Status, raise
 * PropertyChanged, so they can be changed while the modal is visible; CancelButtonText and
 * CancelButtonAction are plain properties that nothing watches.
 */
using DpackCollector.Controllers.Modals.Interfaces;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.ConnectToRemoteServerViewModels
{
    public class ConnectToServerListViewModel : INotifyPropertyChanged, IConnectionViewModelModal
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises nothing when no handler is attached; every caller in this class passes the
        /// property name as a literal, so renaming a property also means changing its string.
        /// </summary>
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string CancelButtonText { get; set; }

        private string _connectingText;

        public string ConnectingText
        {
            get
            {
                return _connectingText;
            }
            set
            {
                _connectingText = value;
                NotifyPropertyChanged("ConnectingText");
            }
        }


        private int _progress;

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



        private string _status;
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

        public ICommand CancelButtonAction { get; set; }
    }
}
