/*
 * Holds the progress state for a modal shown while a target taken from configuration is being
 * checked. PropertyChanged is raised when Progress or Status is assigned, so a bound progress bar
 * and status line update. Title and CancelButtonText are plain auto-properties and are not
 * announced.
 */
using DotNetPLog;
using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Input;
using DpackCollector.Controllers.Modals.Interfaces;

namespace DpackCollector.Models.ViewModels.Modals.ConnectViaConfigViewModels
{
    public class TargetFromConfigConnectionViewModel : INotifyPropertyChanged, IModalViewModel
    {
        public TargetFromConfigConnectionViewModel()
        {

        }
        public TargetFromConfigConnectionViewModel(string targetName)
        {
            // The title is built with string.Format from a localized string looked up in the
            // Strings table, with targetName as the format argument. The parameterless constructor
            // leaves Title null.
            Title = string.Format(Strings.GetString(DotNetPLog.Strings.StringIndex.CheckingForActiveDirectoryConnectivity),targetName);
        }

        private int _progress;
        public string Title { get; set; }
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
        /// ConnectingText always reads as an empty string and discards writes. Only Progress and
        /// Status carry live state.
        /// </summary>
        public string ConnectingText { get {return "" ;} set {} }

        public ICommand Cancel { get; set; }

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
