/*
 * View model for choosing which Active Directory scan results to auto-connect to. The constructor
 * wraps each scanned server in an ADScanResultViewModel row, sorted by server name, for the view
 * to display and select. After the user makes a choice, UpdateScanResults copies each row's
 * IsSelected flag back onto the matching server, and the same scan-result object is returned. The
 * commands and captions are supplied from outside as plain properties.
 */
using DotNetPLog;
using DpackCollector.Models.ViewModels.Entities;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace DpackCollector.ViewModels.Modals.ConnectViaADViewModels
{
    public class ADSearchResultsViewModel : INotifyPropertyChanged
    {
        #region Constructors
        public ADSearchResultsViewModel(ActiveDirectoryScanResults scanResults)
        {

            // The scan results are kept only when they contain at least one server. If a non-null
            // object with an empty Servers array is passed in, _scanResults stays null, and
            // UpdateScanResults later returns null instead of that object.
            if (scanResults != null && scanResults.Servers != null && scanResults.Servers.Length > 0)
            {
                this._scanResults = scanResults;

                // The rows are ordered by ServerName, so their positions may not match the order
                // of Servers; they are matched back by Index instead.
                var resultsAsVm = scanResults.Servers.Select(x => new ADScanResultViewModel(x)).OrderBy(x => x.ServerName);

                this.Results = new ObservableCollection<ADScanResultViewModel>(resultsAsVm);


            }
            else
            {
                // An empty collection is assigned so the view always has a list to bind to.
                this.Results = new ObservableCollection<ADScanResultViewModel>();
            }
        }
        #endregion

        #region Properties
        public string Title { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// Only stores and announces the flag; it does not change any row's IsSelected by itself.
        /// </summary>
        private bool _allResultsSelected;
        public bool AllResultsSelected
        {
            get
            {
                return this._allResultsSelected;
            }
            set
            {
                this._allResultsSelected = value;
                this.NotifyPropertyChanged();
            }
        }

        public string ServerNameColumnHeader { get; set; }

        public string OperatingSystemColumnHeader { get; set; }

        private ObservableCollection<ADScanResultViewModel> _results;
        public ObservableCollection<ADScanResultViewModel> Results
        {
            get
            {
                if (this._results == null)
                {
                    this._results = new ObservableCollection<ADScanResultViewModel>();
                }
                return this._results;
            }
            set
            {
                this._results = value;
                this.NotifyPropertyChanged();
            }
        }

        private ActiveDirectoryScanResults _scanResults;


        public string OkButtonText { get; set; }
        public string CancelButtonText { get; set; }

        #endregion

        #region Commands
        public ICommand ToggleResultIsSelected { get; set; }
        public ICommand ToggleAllResultsSelected { get; set; }
        public ICommand OK { get; set; }
        public ICommand Cancel { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// The scan-results object is changed in place, so the returned reference is the same one
        /// given to the constructor.
        /// </summary>
        public ActiveDirectoryScanResults UpdateScanResults()
        {
            if (this._scanResults == null || this._scanResults.Servers == null || this._scanResults.Servers.Length < 1)
            {
                return this._scanResults;
            }

            foreach (var server in this._scanResults.Servers)
            {
                var index = server.Index;
                // Rows are matched on ServerDescription.Index. If two rows share an index, the
                // first one wins; a server with no matching row keeps its current flag.
                var resultRow = this._results.FirstOrDefault(x => x.ServerDescription.Index == index);

                if (resultRow != null)
                {
                    // Example: a row for index 3 with IsSelected true sets
                    // TryToAutoConnectThisServer to true on the server whose Index is 3.
                    server.TryToAutoConnectThisServer = resultRow.IsSelected;
                }
            }

            return this._scanResults;
        }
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
