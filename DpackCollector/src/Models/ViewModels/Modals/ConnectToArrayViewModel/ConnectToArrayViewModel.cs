/*
 * Feeds a progress modal shown while connecting to an array and implements
 * IConnectionViewModelModal. ConnectingText, Progress and Status raise PropertyChanged on every
 * set, so the code doing the connection can keep updating them while the modal is open; the cancel
 * text and command are plain values the view reads when it binds.
 */
using DpackCollector.Controllers.Modals.Interfaces;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.ConnectToArrayViewModel
{
    public class ConnectToArrayViewModel : INotifyPropertyChanged, IConnectionViewModelModal
    {
        public event PropertyChangedEventHandler PropertyChanged;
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

        /// <summary>
        /// Stored as given, with no clamping or range check here, so any bounds on it come from the
        /// code that sets it and the control that displays it.
        /// </summary>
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
