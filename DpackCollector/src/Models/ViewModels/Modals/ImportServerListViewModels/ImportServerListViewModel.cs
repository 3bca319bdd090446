/*
 * Binding model for the import-server-list modal. The file path, the three select-all flags and
 * the results collection raise PropertyChanged when set. All other texts and the commands are
 * plain properties that the view reads when it binds.
 */
using DpackCollector.Controllers.Modals.Interfaces;
using DpackCollector.Models.ViewModels.Entites.ImportServerListViewModels;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Runtime.CompilerServices;

namespace DpackCollector.Models.ViewModels.Modals.ImportServerListViewModels
{
    public class ImportServerListViewModel : INotifyPropertyChanged, IConnectionViewModelModal
    {
        #region Variables

        /// <summary>
        /// This field backs Results and is created lazily on first read.
        /// </summary>
        private ObservableCollection<ImportServerListResultsViewModel> _servers;

        private bool _allServersSelected;
        private bool _allWindowsSelected;
        private bool _allLinuxSelected;
        private string _filePathText;

        #endregion

        #region Dynamic Properties

        /// <summary>
        /// These auto-properties raise no change notification. A value set after the view has bound
        /// to them will not appear until the binding is refreshed.
        /// </summary>
        public string ConnectingText { get; set; }
        public string Status { get; set; }
        public int Progress { get; set; }
        public string Title { get; set; }
        public string Notes { get; set; }
        public string FileButtonText { get; set; }
        public string ServerNameColumnHeader { get; set; }
        public string WindowsColumnHeader { get; set; }
        public string LinuxColumnHeader { get; set; }
        public string CancelButtonText { get; set; }

        /// <summary>
        /// ValidResults is a plain List that raises no collection or property notifications.
        /// </summary>
        public List<ImportServerListResultsViewModel> ValidResults { get; set; }
        public string FilePathText
        {
            get { return _filePathText; }
            set
            {
                _filePathText = value;
                NotifyPropertyChanged("FilePathText");
            }
        }
        public bool AllServersSelected
        {
            get { return _allServersSelected; }
            set
            {
                _allServersSelected = value;
                NotifyPropertyChanged("AllServersSelected");
            }
        }
        public bool AllWindowsSelected
        {
            get { return _allWindowsSelected; }
            set
            {
                _allWindowsSelected = value;
                NotifyPropertyChanged("AllWindowsSelected");
            }
        }
        public bool AllLinuxSelected
        {
            get { return _allLinuxSelected; }
            set
            {
                _allLinuxSelected = value;
                NotifyPropertyChanged("AllLinuxSelected");
            }
        }

        /// <summary>
        /// The getter never returns null. It creates and stores an empty collection on first read,
        /// and again after null was set, without raising PropertyChanged. The setter raises
        /// "Results" even when given null.
        /// </summary>
        public ObservableCollection<ImportServerListResultsViewModel> Results
        {
            get
            {
                return _servers == null
                    ? (_servers = new ObservableCollection<ImportServerListResultsViewModel>() )
                    : _servers;
            }
            set
            {
                _servers = value;
                NotifyPropertyChanged("Results");
            }
        }
        #endregion

        #region Commands

        public ICommand ToggleResultIsSelected { get; set; }
        public ICommand ToggleAllResultsSelected { get; set; }
        public ICommand OK { get; set; }
        public ICommand Cancel { get; set; }
        public ICommand OpenFile { get; set; }
        public ICommand SelectAllWindows { get; set; }
        public ICommand SelectAllLinux { get; set; }
        public ICommand ToggleOsSelected { get; set; }
        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Every setter passes its name explicitly. The attribute only fills in the caller's name
        /// when the argument is omitted.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }   
    }
}
