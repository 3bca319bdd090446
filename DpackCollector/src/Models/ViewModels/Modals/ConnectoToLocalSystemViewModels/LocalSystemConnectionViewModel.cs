/*
 * Holds the progress and status shown while connecting to the local system. PropertyChanged is
 * raised on every assignment to Progress or Status, including assignments of an unchanged value.
 */
using DotNetPLog;
using System;
using System.ComponentModel;
using System.Windows.Input;
using DpackCollector.Controllers.Modals.Interfaces;

namespace DpackCollector.Models.ViewModels.Modals.ConnectoToLocalSystemViewModels
{
    public class LocalSystemConnectionViewModel : INotifyPropertyChanged,IConnectionViewModelModal
    {
        private int _progress;
        public string CancelButtonText { get; set; }
        
        public int Progress 
        { 
            get { return _progress; } 
            set 
            { 
                _progress = value; 
                NotifyPropertyChanged();
            } 
        }

        private string _status;
        public string Status 
        { 
            get { return _status; }
            set 
            {
                _status = value; 
                NotifyPropertyChanged();
            } 
        }

        /// <summary>
        /// Fixed empty text with assignments discarded, so this interface member carries no state
        /// here.
        /// </summary>
        public string ConnectingText { get { return ""; } set { } }

        public ICommand Cancel { get; set; }

        #region INotifyPropertyChanged Member

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so outside code can raise a notification for any property name it passes.
        /// </summary>
        public void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "") //this attribute allows you to omit the property name, 
        // because it automatically generates it for you 
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
