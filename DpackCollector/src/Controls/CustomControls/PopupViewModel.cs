/*
 * Holds the bindable state of the calendar popup. PopUpViewModel carries the month being shown, a
 * cache of day grids keyed by month and year, the grid now displayed and the two navigation
 * commands. DayViewModel is one grid cell with its date, status and click command. DateTimeDisplay
 * keeps a date at midnight and exposes its year and English month name as text. Setters raise
 * PropertyChanged so bound views update, though replacing DaysForMonth or the commands raises
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace DpackCollector.Controls.CustomControls
{
    public class PopUpViewModel : INotifyPropertyChanged
    {
        private DateTimeDisplay _currentMonth;
        private ObservableCollection<DayViewModel> _displayDays;

        public DateTimeDisplay CurrentMonth
        {
            get
            {
                return _currentMonth;
            }
            set
            {
                _currentMonth = value;
                NotifyPropertyChanged("CurrentMonth");
            }
        }

        /// <summary>
        /// Key is (month, year) in that order; Tuple compares by value, so a freshly built key
        /// finds an existing entry.
        /// </summary>
        public Dictionary<Tuple<int, int>, ObservableCollection<DayViewModel>> DaysForMonth { get; set; }

        public ICommand GoLeft { get; set; }
        public ICommand GoRight { get; set; }

        public ObservableCollection<DayViewModel> DisplayDays
        {
            get
            {
                return _displayDays;
            }
            set
            {
                _displayDays = value;
                NotifyPropertyChanged("DisplayDays");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public class DayViewModel : INotifyPropertyChanged
    {
        private DayStatus _status;
        private ICommand _selected;

        /// <summary>
        /// Set once when the cell is built, with no change notification.
        /// </summary>
        public DateTime Date { get; set; }
        public DayStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
                // Raised on every status change, so bound cells update when statuses are flipped
                // in place without rebuilding the grid.
                NotifyPropertyChanged("Status");
            }
        }
        public ICommand Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
                NotifyPropertyChanged("Selected");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public class DateTimeDisplay : INotifyPropertyChanged
    {
        /// <summary>
        /// Holds only the date part; the setter strips the time.
        /// </summary>
        private DateTime _date { get; set; }
        public DateTime Date
        {
            get
            {
                return _date.Date;
            }
            set
            {
                _date = value.Date;
                // Notifies the derived text properties GetYear and GetMonth rather than Date
                // itself.
                NotifyPropertyChanged("GetYear");
                NotifyPropertyChanged("GetMonth");
            }
        }

        public string GetYear => Date.Year.ToString();
        /// <summary>
        /// Invariant culture gives English month names such as "March" whatever the user's locale.
        /// </summary>
        public string GetMonth => Date.ToString("MMMM", System.Globalization.CultureInfo.InvariantCulture);

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
