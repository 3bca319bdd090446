/*
 * Models a start and end date-time choice bounded by a window made of a begin time and a duration.
 * DateTimeRangeViewModel derives the window's first and last day and pushes them into its two
 * DateTimeViewModel children, DateRangeViewModel adds texts, commands and a range check, and
 * DateTimeViewModel combines a picked date with a time of day.
 */
using System;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.DateRangeSelection
{
    public class DateTimeRangeViewModel
    {
        public DateTimeRangeViewModel()
        {
            StartDateTime = new DateTimeViewModel();
            EndDateTime = new DateTimeViewModel();
        }

        private TimeSpan _durationParamater;

        public DateTime BeginTimeParameter { get; set; }
        /// <summary>
        /// Only this setter copies FirstDay and LastDay into both children, so BeginTimeParameter
        /// must be set first; setting it afterwards changes FirstDay and LastDay here but leaves
        /// the children's copies stale.
        /// </summary>
        public TimeSpan DurationParameter { get { return _durationParamater; } set { _durationParamater = value; StartDateTime.FirstDay = FirstDay; EndDateTime.FirstDay = FirstDay; StartDateTime.LastDay = LastDay; EndDateTime.LastDay = LastDay; } }

        public DateTime FirstDay
        {
            get { return BeginTimeParameter; }
        }

        public DateTime LastDay
        {
            // For a begin of day D at 06:00 and a duration of 2 days, LastDay is day D+2 at 06:00,
            // because the duration is added to the full begin value.
            get { return BeginTimeParameter.Add(DurationParameter); }
        }

        public DateTimeViewModel StartDateTime { get; set; }
        public DateTimeViewModel EndDateTime { get; set; }
    }


    public class DateRangeViewModel : DateTimeRangeViewModel
    {
        public string ContinueText { get; set; }
        public string CancelText { get; set; }
        public string ParagraphOne { get; set; }
        public string StartText { get; set; }
        public string EndText { get; set; }

        public ICommand ContinueAction { get; set; }
        public ICommand CancelAction { get; set; }


        private bool StartDateTimeValid
        {
            get
            {
                if (StartDateTime.IsDateValid && StartDateTime.IsTimeValid)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }

        }

        private bool EndDateTimeValid
        {
            get
            {
                if (EndDateTime.IsDateValid && EndDateTime.IsTimeValid)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }

        }

        public bool ValidRange
        {
            get
            {
                // Equal start and end count as valid, and the validity flags are read as other
                // code set them, since nothing here computes them.
                if (StartDateTimeValid && EndDateTimeValid && StartDateTime.DateTimeSelected <= EndDateTime.DateTimeSelected)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
    }


    public class DateTimeViewModel
    {
        public DateTime FirstDay { get; set; }
        public DateTime LastDay { get; set; }
        public DateTime? DateSelected { get; set; }
        public TimeSpan TimeSelected { get; set; }

        public bool IsDateValid { get; set; }
        public bool IsTimeValid { get; set; }


        public DateTime DateTimeSelected

        {
            // With no date picked this returns default(DateTime), the earliest value, and
            // TimeSelected is ignored.
            get { return DateSelected == null ? new DateTime() : DateSelected.Value.Add(TimeSelected); }
        }


    }
}
