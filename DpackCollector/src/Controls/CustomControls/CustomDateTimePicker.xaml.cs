/*
 * Drives a date-and-hour picker: a typed or clicked date is checked against the
 * DateTimeViewModel's FirstDay–LastDay range, and hourly time choices for that day are offered in
 * availableTimes. Loading builds a full-day hour list, a PopUpViewModel with an empty month cache
 * and month navigation commands, then fills the date text with FirstDay or LastDay depending on
 * EndRange. UpdateDays builds or reuses a six-week grid for a month, and clicking a grid day
 * writes its date back into the text box, so calendar and typed input share one path. That path
 * rebuilds the hour list and moves the Selected status across every cached grid.
 */
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Modals.DateRangeSelection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DpackCollector.Controls.CustomControls
{
    public partial class CustomDateTimePicker : UserControl
    {
        /// <summary>
        /// Created in UserControl_Loaded; DeselectSelected, SelectSelected and UpdateDays all read
        /// it, so they rely on Loaded having run first.
        /// </summary>
        private PopUpViewModel _popupViewModel;
        /// <summary>
        /// All 24 hours of a day, "00:00" to "23:00", filled on load and used for days strictly
        /// inside the range.
        /// </summary>
        private List<string> defaultTimes = new List<string>();
        /// <summary>
        /// The hour strings currently bound to availableTimes; availableTimes_TextChanged takes its
        /// first and last entries as the allowed bounds.
        /// </summary>
        private List<string> currentTimeList = new List<string>();
        private const int DISPLAY_WEEKS = 6;
        private const int DISPLAY_DAYS = 7;
        /// <summary>
        /// A fixed 6 × 7 = 42-cell grid, enough for any month plus its leading and trailing days.
        /// </summary>
        private const int DISPLAY_TOTAL_DAYS = DISPLAY_WEEKS * DISPLAY_DAYS;
        /// <summary>
        /// Step between offered times, and the unit the rounding helpers round to.
        /// </summary>
        private const int INCREMENT_MINUTES = 60;
        /// <summary>
        /// When true the control acts as the end of a range: it starts at LastDay and preselects
        /// the last offered time; otherwise it starts at FirstDay with the first time.
        /// </summary>
        public static readonly DependencyProperty EndRangeProperty = DependencyProperty.Register("EndRange", typeof(bool), typeof(CustomDateTimePicker), new PropertyMetadata(false));


        public bool EndRange
        {
            get { return (bool)GetValue(EndRangeProperty); }
            set { SetValue(EndRangeProperty, value); }
        }


        private DateTimeViewModel GetDataContext => (DateTimeViewModel)DataContext;

        public CustomDateTimePicker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A parsable date within FirstDay..LastDay, compared by date only, becomes the selection
        /// and gets its own hour list; anything else clears the selection, disables the time
        /// control and empties the list.
        /// </summary>
        private void CheckDate_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = (TextBox)sender;
            var vm = GetDataContext;
            List<string> buildList = new List<string>();
            var res = new DateTime();
            if (DateTime.TryParse(txt.Text, out res))
            {
                if (res.Date >= vm.FirstDay.Date && res.Date <= vm.LastDay.Date)
                {
                    // Re-entering the date already selected returns without rebuilding, so the
                    // chosen time is not reset.
                    if (res != vm.DateSelected)
                    {
                        vm.DateSelected = res;
                        vm.IsDateValid = true;
                        timeControl.IsEnabled = true;
                        // Days strictly between the range ends get all 24 hours, and
                        // currentTimeList then refers to the same defaultTimes list instance. When
                        // FirstDay and LastDay share a date, that date falls through to the
                        // last-day branch.
                        if (res > vm.FirstDay.Date && res < vm.LastDay.Date)
                        {
                            currentTimeList = defaultTimes;
                        }
                        else if (res < vm.LastDay.Date)
                        {
                            // First day of the range: the list runs from FirstDay, rounded up to
                            // the next hour, up to midnight. For example, 09:40 gives 10:00 through
                            // 23:00.
                            var start = RoundUpIncrement(vm.FirstDay);
                            var end = vm.FirstDay.Date.AddDays(1);
                            BuildTimes(start, end, buildList);
                            currentTimeList = buildList;
                        }
                        else
                        {
                            // Last day of the range: the list runs from midnight up to LastDay,
                            // rounded down, with that hour included. For example, 14:20 rounds to
                            // 14:00 and gives 00:00 through 14:00.
                            var start = vm.LastDay.Date;
                            var end = RoundDownIncrement(vm.LastDay).AddMinutes(INCREMENT_MINUTES);
                            BuildTimes(start, end, buildList);
                            currentTimeList = buildList;
                        }
                        availableTimes.ItemsSource = currentTimeList;
                        if (EndRange)
                        {
                            // An end picker defaults to the latest allowed hour, e.g. 14:00 on a
                            // last day ending at 14:20; a start picker defaults to the earliest.
                            availableTimes.SelectedIndex = currentTimeList.Count - 1;
                        }
                        else
                        {
                            availableTimes.SelectedIndex = 0;
                        }
                        // The old highlight is cleared in every cached month before the new date
                        // is marked, since one date can sit in two cached grids as a leading or
                        // trailing day.
                        DeselectSelected();
                        SelectSelected();
                    }
                    return;
                }
            }
            // Reached on unparsable text or a date outside the range: the selection is cleared,
            // the time control is disabled and the calendar highlight removed.
            vm.DateSelected = null;
            vm.IsDateValid = false;
            timeControl.IsEnabled = false;
            availableTimes.SelectedIndex = -1;
            DeselectSelected();
            availableTimes.ItemsSource = new List<string>();
        }

        /// <summary>
        /// Resets every day marked Selected in any cached month grid back to Selectable; with an
        /// empty cache it does nothing.
        /// </summary>
        private void DeselectSelected()
        {
            var days = _popupViewModel.DaysForMonth;
            if (days.Count > 0)
            {
                var selectedMonths = days.Where(w => w.Value.Any(a => a.Status == DayStatus.Selected)).ToList();
                if (selectedMonths.Count > 0)
                {
                    foreach (var selectedMonth in selectedMonths)
                    {
                        foreach (var selectedDay in selectedMonth.Value.Where(w => w.Status == DayStatus.Selected))
                        {
                            selectedDay.Status = DayStatus.Selectable;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Marks the day matching DateSelected as Selected in every cached grid that contains it,
        /// including grids where it shows as an adjacent-month day; does nothing when no date is
        /// selected or nothing is cached.
        /// </summary>
        private void SelectSelected()
        {
            var days = _popupViewModel.DaysForMonth;
            var vm = GetDataContext;
            var selected = vm.DateSelected;
            if (days.Count > 0 && selected.HasValue)
            {
                var selectedMonth = days.Where(w => w.Value.Any(a => a.Date.Date == selected.Value.Date)).ToList();
                if (selectedMonth == null)
                {
                    UpdateDays(new DateTime(selected.Value.Year, selected.Value.Month, selected.Value.Day));
                    selectedMonth = days.Where(w => w.Key.Item1 == selected.Value.Month && w.Key.Item2 == selected.Value.Year).ToList();
                }
                foreach (var item in selectedMonth)
                {
                    foreach (var selectedDay in item.Value.Where(a => a.Date.Date == selected.Value.Date))
                    {
                        selectedDay.Status = DayStatus.Selected;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the popup on the month last shown, building its grid first if it is not cached.
        /// </summary>
        private void CalendarClicked_Click(object sender, RoutedEventArgs e)
        {
            UpdateDays(_popupViewModel.CurrentMonth.Date);
            calendarPickerPopup.IsOpen = true;
        }

        /// <summary>
        /// Shows the grid for date's month and year, reusing the cached collection with its
        /// statuses when one exists, then makes that month current.
        /// </summary>
        private void UpdateDays(DateTime date)
        {
            var dt = new Tuple<int, int>(date.Month, date.Year);
            if (_popupViewModel.DaysForMonth.ContainsKey(dt))
            {
                _popupViewModel.DisplayDays = _popupViewModel.DaysForMonth[dt];
            }
            else
            {
                var firstDate = new DateTime(date.Year, date.Month, 1);
                // DayOfWeek counts from Sunday = 0, so the grid starts on the Sunday on or before
                // the 1st; a month whose 1st is a Wednesday (3) starts three days earlier.
                var offset = firstDate.DayOfWeek;
                var startDate = firstDate.AddDays(-(int)offset);

                var day = 0;
                var getDays = new ObservableCollection<DayViewModel>();
                var vm = (DateTimeViewModel)DataContext;

                while (day < DISPLAY_TOTAL_DAYS)
                {
                    // Days outside FirstDay..LastDay are grayed out, and a cell equal to
                    // DateSelected starts as Selected.
                    var newDay = new DayViewModel()
                    {
                        Date = startDate.Date,
                        Status = startDate.Date >= vm.FirstDay.Date && startDate.Date <= vm.LastDay.Date ? DayStatus.Selectable : DayStatus.GrayOut
                    };
                    if (newDay.Date == vm.DateSelected)
                    {
                        newDay.Status = DayStatus.Selected;
                    }

                    // Each cell gets its own command; grayed-out days cannot execute it, and the
                    // others route through Selected with that cell.
                    Predicate<object> canExecute = (x) =>
                    {
                        return newDay.Status != DayStatus.GrayOut;
                    };
                    Action<object> execute = (x) =>
                    {
                        Selected(newDay);
                    };
                    newDay.Selected = new RelayCommand(canExecute, execute);

                    getDays.Add(newDay);
                    startDate = startDate.AddDays(1);
                    day++;
                }
                _popupViewModel.DisplayDays = getDays;
                // Stored under the same (month, year) key checked above, so later navigation to
                // this month reuses this grid.
                _popupViewModel.DaysForMonth.Add(new Tuple<int, int>(date.Month, date.Year), getDays);
                picker.lsbFilesOptional.Items.Refresh();
            }
            _popupViewModel.CurrentMonth.Date = date;
        }

        /// <summary>
        /// The default hours and popup view model are set up before dateText.Text is assigned,
        /// because a resulting CheckDate_TextChanged reads both.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            BuildTimes(DateTime.Today, DateTime.Today.AddDays(1), defaultTimes);

            _popupViewModel = new PopUpViewModel();
            _popupViewModel.DaysForMonth = new Dictionary<Tuple<int, int>, ObservableCollection<DayViewModel>>();

            var monthsAllowed = new List<int>();
            var vm = (DateTimeViewModel)DataContext;
            var firstDate = vm.FirstDay.Date;
            var lastDate = vm.LastDay.Date;
            // Collects the month number of each month from FirstDay's through LastDay's; a range
            // from November to the following February gives 11, 12, 1, 2.
            while (firstDate.Year < lastDate.Year || (firstDate.Year == lastDate.Year && firstDate.Month <= lastDate.Month))
            {
                monthsAllowed.Add(firstDate.Month);
                firstDate = firstDate.AddMonths(1);
            }

            _popupViewModel.CurrentMonth = new DateTimeDisplay();
            _popupViewModel.CurrentMonth.Date = GetDataContext.FirstDay.Date;

            // The arrow commands can run only when the neighbouring month's number is in
            // monthsAllowed.
            Predicate<object> canLeftExecute = (x) =>
            {
                return monthsAllowed.Any(a => _popupViewModel.CurrentMonth.Date.AddMonths(-1).Month == a);
            };
            Action<object> leftExecute = (x) =>
            {
                UpdateDays(_popupViewModel.CurrentMonth.Date.AddMonths(-1));
            };
            _popupViewModel.GoLeft = new RelayCommand(canLeftExecute, leftExecute);

            Predicate<object> canRightExecute = (x) =>
            {
                return monthsAllowed.Any(a => _popupViewModel.CurrentMonth.Date.AddMonths(1).Month == a);
            };
            Action<object> rightExecute = (x) =>
            {
                UpdateDays(_popupViewModel.CurrentMonth.Date.AddMonths(1));
            };
            _popupViewModel.GoRight = new RelayCommand(canRightExecute, rightExecute);

            if (EndRange)
            {
                dateText.Text = GetDataContext.LastDay.ToShortDateString();
            }
            else
            {
                dateText.Text = GetDataContext.FirstDay.ToShortDateString();
            }

            calendarPickerPopup.DataContext = _popupViewModel;
        }

        /// <summary>
        /// Puts the clicked date into the text box as typing would, then shows that day's month,
        /// which differs from the current one for an in-range leading or trailing day.
        /// </summary>
        private void Selected(DayViewModel date)
        {
            dateText.Text = date.Date.ToShortDateString();
            UpdateDays(date.Date);
        }

        /// <summary>
        /// Appends one "HH:mm" string per hour from start up to but excluding end, and nothing when
        /// start &gt;= end; 10:00 to midnight gives 10:00 … 23:00, 14 entries.
        /// </summary>
        private void BuildTimes(DateTime start, DateTime end, List<string> times)
        {
            while (start < end)
            {
                times.Add(start.ToString("HH:mm", CultureInfo.InvariantCulture));
                start = start.AddMinutes(INCREMENT_MINUTES);
            }
        }

        /// <summary>
        /// Minutes below 30 round down, 30 and above round up: 09:29 gives 09:00, 09:30 gives
        /// 10:00.
        /// </summary>
        private DateTime RoundNearestIncrement(DateTime dt)
        {
            if (dt.Minute < 30)
            {
                return RoundDownIncrement(dt);
            }
            else
            {
                return RoundUpIncrement(dt);
            }
        }

        /// <summary>
        /// Adds (60 − minute) % 60 minutes: 09:40 gives 10:00, while an exact hour adds 0 and
        /// stays. Seconds are kept; the HH:mm output hides them.
        /// </summary>
        private DateTime RoundUpIncrement(DateTime dt)
        {
            return dt.AddMinutes((INCREMENT_MINUTES - dt.Minute) % INCREMENT_MINUTES);
        }

        /// <summary>
        /// Subtracts the minutes, so 14:20 gives 14:00.
        /// </summary>
        private DateTime RoundDownIncrement(DateTime dt)
        {
            return dt.AddMinutes(-dt.Minute % INCREMENT_MINUTES);
        }

        /// <summary>
        /// TimeSelected is stored whenever the text parses, but counts as valid only between the
        /// first and last listed hours; 09:30 against 10:00–23:00 is kept yet invalid, while 10:30
        /// is valid though not itself listed.
        /// </summary>
        private void availableTimes_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = (ComboBox)sender;
            var vm = GetDataContext;
            var res = new TimeSpan();
            if (TimeSpan.TryParse(txt.Text, out res) && currentTimeList.Count > 0)
            {
                vm.TimeSelected = res;
                var lastTime = new TimeSpan();
                TimeSpan.TryParse(currentTimeList.Last(), out lastTime);
                var firstTime = new TimeSpan();
                TimeSpan.TryParse(currentTimeList.First(), out firstTime);
                vm.IsTimeValid = firstTime <= res && res <= lastTime;
            }
            else
            {
                vm.IsTimeValid = false;
            }
        }
    }
}
