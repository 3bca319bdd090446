/*
 * Bindable state for the collection progress screen: fixed labels and times, a target list, a stop
 * command, and a progress percentage with remaining time that a caller refreshes by calling
 * UpdateProgressAndTimeRemaining repeatedly.
 */
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Utility.Enums;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Collectors
{
	public class PerformanceCollectionProgressViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// These plain auto-properties raise no change notification, so they must be filled before
		/// the view binds to them.
		/// </summary>
		public String StartTimeLabel { get; set; }
		public String ProjectedEndTimeLabel { get; set; }
		public String TimeRemainingLabel { get; set; }
		public String ClusterHeaderLabel { get; set; }
		public String StatusHeaderLabel { get; set; }
		public String StartTime { get; set; }
		public String EndTime { get; set; }
		public String TimeRemaining { get; set; }

		public String StopButtonText
		{
			get;
			set;
		}

		public double ProgressBarProgress { get; private set; }

		DateTime _endTime = new DateTime();
		private long _durationTicks;

		public void UpdateProgressAndTimeRemaining()
		{
			// Zero serves as "not yet read": the first call takes the duration from
			// AppRunner.Settings and computes the end time once, and later calls reuse it.
			if( _durationTicks == 0 )
			{
				_durationTicks = AppRunner.Settings.Duration.Ticks;
				_endTime = AppRunner.StartTime.AddTicks( _durationTicks );
			}

			TimeSpan timespan = _endTime - DateTime.Now;

			// Once the end time has passed, progress is pinned at 100 and the method returns
			// without updating TimeRemaining or raising PropertyChanged.
			if( timespan.Ticks < 1 )
			{
				ProgressBarProgress = 100;
				return;
			}

			// Example: for a 2 h duration with 30 min left, 100 - 100 × 0.5 / 2 = 75 percent.
			ProgressBarProgress = 100 - ( ( 100 * (double)timespan.Ticks ) / (double)_durationTicks );
			// The remaining span is shown as total hours, minutes and seconds, so 1 h 30 min shows as 01:30:00.
			this.TimeRemaining = ( (int)timespan.TotalHours ).ToString( "00" ) + timespan.ToString( @"\:mm\:ss" );
			this.NotifyPropertyChanged( "TimeRemaining" );
			this.NotifyPropertyChanged( "ProgressBarProgress" );
		}

		ObservableCollection<TargetViewModel> _targets;
		public ObservableCollection<TargetViewModel> Targets
		{
			// Reading this before anything is assigned creates an empty collection, so it never
			// returns null; only the setter notifies.
			get { if( _targets == null ) {  _targets = new ObservableCollection<TargetViewModel>(); } return _targets; }
			set { _targets = value; NotifyPropertyChanged(); }
		}

		public ICommand StopButtonAction { get; set; }

		public event PropertyChangedEventHandler PropertyChanged;
		void NotifyPropertyChanged( [CallerMemberName] String propertyName = "" )
		{
			if( PropertyChanged != null )
				PropertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
		}
	}
}
