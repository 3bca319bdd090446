/*
 * Holds the state of one collection run for display through data binding: the run name, start and
 * projected end times, remaining time, connection and target counts, and the list of targets.
 * Assigning Targets totals the server and disk counts of every TargetViewModel in the list and
 * decides whether the list is shown. UpdateProgressAndTimeRemaining is meant to be called
 * repeatedly. Its first effective call reads the run duration and start time from AppRunner, and
 * later calls turn the time left into a completion percentage. Changes reach bound views through
 * PropertyChanged.
 */
using DpackCollector.Models.Classes;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using DpackCollector.Models.ViewModels.Entities;

namespace DpackCollector.Models.ViewModels
{
    public class CollectorRunViewModel: INotifyPropertyChanged
    {
        #region packaged_notification_classes

        public StringField CollectorRunName { get; set; }
        public Field<DateTime> StartTime { get; set; }
        public Field<DateTime> ProjectedEndTime { get; set; }
        public Field<TimeSpan> TimeRemaining { get; set; }
        public Field<int> RemoteAndLocalConnections { get; set; }
        public Field<int> ServerCount { get; set; }
        public Field<int> DiskNodes { get; set; }
        public Field<bool> ConnectedToWebService { get; set; }
        public Field<int> TargetsOK { get; set; }
        public Field<int> TargetsError { get; set; }

        #endregion packaged_notification_classes

        public double ProgressComplete { get; private set; }
        public string TargetColumnHeader { get; set; }
        public string StatusColumnHeader { get; set; }
        public string ServerCountColumnHeader { get; set; }
        public string DiskNodeCountColumnHeder { get; set; }
        public string Hint { get; set; }
        public string TargetCountSelected { get; set; }
        public string StopButtonText { get; set; }
        

        private ObservableCollection<TargetViewModel> _targets;
        public ObservableCollection<TargetViewModel> Targets
        {
            get
            {
                // The backing list is created on first read, so the getter never returns null even
                // before any assignment.
                if (_targets == null)
                    _targets = new ObservableCollection<TargetViewModel>();

                return _targets;
            }
            set
            {
                _targets = value;
            
                // Assigning null zeroes both totals and returns early, so no notification is
                // raised and ShowTargetList keeps its old value.
                if (value == null)
                {
                    ServerCount.Value = 0;
                    DiskNodes.Value = 0;
                    return;
                }

                // The totals are recomputed only on assignment; later changes inside the list or
                // its targets do not update them here.
                ServerCount.Value = value.Sum(x => x.ServerCount);
                DiskNodes.Value =   value.Sum(x => x.DiskCount);
                
                NotifyPropertyChanged("Targets");
                NotifyPropertyChanged("ServerCount");
                NotifyPropertyChanged("DiskNodes");

                // The list is shown only for fewer than 100 targets: 99 targets shows it, 100
                // hides it.
                ShowTargetList = _targets.Count < 100;
            }
        }

        private DateTime _endTime;
        private long _durationTicks;

        private bool _showTargetList;
        public bool ShowTargetList
        {
            get { return _showTargetList; }
            set { _showTargetList = value; NotifyPropertyChanged(); }
        }

        public ICommand Stop { get; set; }

        public void UpdateProgressAndTimeRemaining()
        {
            // A zero tick count marks the end time as not yet computed, so AppRunner is read on
            // the first call; if the configured duration is itself zero, it is read again on every
            // call.
            if (_durationTicks == 0)
            {
                _durationTicks = AppRunner.Settings.Duration.Ticks;
                _endTime = AppRunner.StartTime.AddTicks(_durationTicks);
            }

            TimeSpan diff = _endTime - DateTime.Now;

            // Once the end time has passed, progress is pinned at 100, and TimeRemaining is left
            // at its last value with no notification raised.
            if (diff.Ticks < 1)
            {
                ProgressComplete = 100.0;
                return;
            }

            // Percentage of the duration already used; for example, a one-hour run with 15 minutes
            // left gives 100 - 100*15/60 = 75.
            ProgressComplete = 100.0 - 100.0*diff.Ticks/_durationTicks;
            TimeRemaining.Value = diff;
            NotifyPropertyChanged("TimeRemaining");
            NotifyPropertyChanged("ProgressComplete");
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters can call this without
        /// an argument.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

    }
}
