/*
 * Service behind the performance collection progress screen. GetViewModel builds the view model
 * from the connection helper's targets, keeping only those the target manager also reports, and
 * wires the stop button to stop the collector. Status callbacks update matching rows by handle, in
 * place. When collection finishes, ProgressNextScreen loads the run-progress view model, starts
 * packaging or uploading according to the chosen output option, and moves the controller to its
 * next screen. The TargetManager comes from BaseModalService's constructor.
 */
using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Helper;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;
using DotNetPLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DpackCollector.Services.Windows.Collectors.Storage.NetApp
{
	public class PerformanceCollectionProgressService : BaseModalService
    {
		#region Properties

		/// <summary>
		/// Each read returns the ConnectionHelper singleton.
		/// </summary>
		private Helper.ConnectionHelper ConnectionInstance
		{
			get
			{
				return Utility.Enums.SingeltonBase<Helper.ConnectionHelper>.Instance;
			}
		}

		private PerformanceCollectionProgressViewModel _viewModel;
		
		private PerformanceCollectionProgressController _performanceCollectionProgressController;

        #endregion

        #region Constructors

        public PerformanceCollectionProgressService( PerformanceCollectionProgressController controller )
		{
			_performanceCollectionProgressController = controller;
        }

        #endregion
		
        #region Public Methods

        public PerformanceCollectionProgressViewModel GetViewModel()
		{
            List<TargetViewModel> targets = this.ConnectionInstance.Targets;
            List<Target> engineTargets = _targetManager.GetTargets();

			// If either list is missing or empty, the screen shows no targets.
			if( targets == null || targets.Count < 1 || engineTargets == null || engineTargets.Count < 1 )
				targets = new List<TargetViewModel>();
			else
			{
				// Keeps the connection targets for which IsIncludedIn returns true for the engine
				// list, in their connection order.
				var selectedTargets = targets.Where( x => x.IsIncludedIn( engineTargets ) );

				if( selectedTargets == null || selectedTargets.Count() < 1 )
					targets = new List<TargetViewModel>();
				else
					targets = selectedTargets.ToList();
			}

			// The end time shown here is computed from the same start time and duration that the
			// view model later uses for its progress.
			DateTime endTime = AppRunner.StartTime + AppRunner.Settings.Duration;

			_viewModel = new PerformanceCollectionProgressViewModel()
			{
				StartTimeLabel = DotNetPLog.Strings.GetString( DotNetPLog.Strings.StringIndex.StartTime ),
				ProjectedEndTimeLabel = Strings.GetString( Strings.StringIndex.ProjectedEndTime ),
				TimeRemainingLabel = Strings.GetString( Strings.StringIndex.TimeRemaining ),
				StatusHeaderLabel = Strings.GetString( Strings.StringIndex.Status ),
				ClusterHeaderLabel = Strings.GetString( Strings.StringIndex.Cluster ),
				StopButtonText = Strings.GetString( Strings.StringIndex.Stop ),
				Targets = new ObservableCollection<TargetViewModel>( targets ),
				StartTime = AppRunner.StartTime.ToString( "MM/dd/yyyy, hh:mm (zzz)" ),
				EndTime = endTime.ToString( "MM/dd/yyyy, hh:mm (zzz)" )
			};

			// The stop button calls AppRunner.StopCollector; the command argument is ignored.
			_viewModel.StopButtonAction = new RelayCommand( x =>
			{
				StopCollection();
			} );

			return _viewModel;
		}

		public ObservableCollection<TargetViewModel> SetTargetCommunicationError( Target target, ObservableCollection<TargetViewModel> existingTargets )
		{
			// A null target or an empty list returns the input unchanged.
			if( target == null || existingTargets == null || existingTargets.Count < 1 )
				return existingTargets;

			return UpdateTargetViewModelStatus( target, existingTargets, TargetStatus.TARGET_COMMUNICATION_ERROR );
		}

		/// <summary>
		/// The status comes straight from the report, and the same collection instance is returned,
		/// with at most one row changed.
		/// </summary>
		public ObservableCollection<TargetViewModel> UpdateProgress( TargetProgressReport report, ObservableCollection<TargetViewModel> existingTargets )
		{
			if( report == null || report.Target == null || existingTargets == null || existingTargets.Count() < 1 )
				return existingTargets;

			return UpdateTargetViewModelStatus( report.Target, existingTargets, report.TargetStatus );
		}

		private void StopCollection()
		{
			AppRunner.StopCollector();
		}

		public void ProgressNextScreen()
		{
			// The run-progress view model is loaded before any packaging or upload begins.
			AppRunner.Settings.CollectorRunProgressController.LoadViewModel( AppRunner.Settings.OutputOption );

			// CreatePackage and Backup both build the package file; UploadNow and UploadKit both
			// upload under the project name. Any other option starts nothing but still moves on.
			switch( AppRunner.Settings.OutputOption )
			{
				case CollectorRunOutputOptions.CreatePackage:
				case CollectorRunOutputOptions.Backup:
					_targetManager.BeginCreatingSiokitPackageFile( AppRunner.Settings.SIOKITName, false );
					break;
				case CollectorRunOutputOptions.UploadNow:
				case CollectorRunOutputOptions.UploadKit:
					_targetManager.BeginUploadingTargetDataToWebApi( AppRunner.Settings.ProjectName );
					break;
			}

			this._performanceCollectionProgressController.GoNext( false, null );
		}

		/// <summary>
		/// This starts the upload whatever output option is set, then moves to the next screen.
		/// </summary>
		public void UploadCollection()
		{
			AppRunner.Settings.CollectorRunProgressController.LoadViewModel( AppRunner.Settings.OutputOption );

			_targetManager.BeginUploadingTargetDataToWebApi( AppRunner.Settings.ProjectName );
			this._performanceCollectionProgressController.GoNext( false, null );
		}

		/// <summary>
		/// This backs up through AppRunner instead of the target manager, then moves to the next
		/// screen.
		/// </summary>
		private void CreateFile()
		{
			AppRunner.Settings.CollectorRunProgressController.LoadViewModel( AppRunner.Settings.OutputOption );

			AppRunner.BackupData();

			this._performanceCollectionProgressController.GoNext( false, null );
		}
		#endregion

		#region Private Methods
		
		private ObservableCollection<TargetViewModel> UpdateTargetViewModelStatus( Target target, ObservableCollection<TargetViewModel> existingTargets, TargetStatus targetStatus )
		{
			// A target with no matching row leaves the collection as it was.
			TargetViewModel targetViewModel = GetTargetViewModel( target, existingTargets );

			if( targetViewModel == null )
				return existingTargets;

			targetViewModel.Status = targetStatus;
			return existingTargets;
		}

		private TargetViewModel GetTargetViewModel( Target target, ObservableCollection<TargetViewModel> existingTargets )
		{
			if( target == null || existingTargets == null || existingTargets.Count < 1 )
				return null;

			// Rows are matched by Handle; if several rows share a handle, only the first is
			// updated.
			return existingTargets.FirstOrDefault( x => x.Handle == target.Handle );
		}
		#endregion
	}
}
