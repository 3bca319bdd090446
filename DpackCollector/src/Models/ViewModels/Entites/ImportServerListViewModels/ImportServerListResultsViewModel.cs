/*
 * Represents one row of an imported server list: the server name, a selection flag and two
 * operating-system flags shown to the user. PropertyChanged is raised when IsSelected, Linux or
 * Windows is assigned.
 */
using DotNetPLog;
using DpackCollector.Controllers.Modals.Interfaces;
using DpackCollector.Models.Classes;
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Utility.Enums;
using Microsoft.Win32;
using System.ComponentModel;

namespace DpackCollector.Models.ViewModels.Entites.ImportServerListViewModels
{
    public class ImportServerListResultsViewModel : INotifyPropertyChanged
    {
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

        private bool _linux;
        private bool _windows;

        public string ServerName { get; set; }

        /// <summary>
        /// Linux and Windows are independent fields, and setting one does not clear the other. Any
        /// rule that only one of them is set comes from the code that assigns them.
        /// </summary>
        public bool Linux 
        {
            get
            {
                return _linux;
            }
            set
            {
                _linux = value;
                NotifyPropertyChanged();
            }
        }

        public bool Windows 
        {
            get
            {
                return _windows;
            }
            set
            {
                _windows = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, so a value set after the view has bound
        /// is not pushed to it.
        /// </summary>
        public string RadioGroupName { get; set; }

        #region INotifyPropertyChanged Member

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "") 
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }

}
