/*
 * Builds the view model for a running collection and keeps the statuses of its target rows
 * current. GetViewModel narrows the queued connection targets to those the target manager also
 * knows, fills in localized labels and run times, wires the stop command and pushes the hint text
 * into the controller's panel. UpdateProgress and SetTargetCommunicationError then change the
 * Status of rows in that same collection in place. Each finds its row through GetTargetViewModel
 * by Handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DpackCollector.Controllers;
using DpackCollector.Controls.Modals;
using DpackCollector.Helper;
using DpackCollector.Models.Classes;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels;
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility;
using DpackCollector.Utility.Enums;
using DpackCollector.Utility.Helper;
using DotNetPLog;

namespace DpackCollector.Services.Windows
{
    public class CollectorRunService : BaseModalService
    {
        /// <summary>
        /// Reads the shared ConnectionHelper singleton on every access.
        /// </summary>
        private ConnectionHelper ConnectionInstance => ConnectionHelper.Instance;

        /// <summary>
        /// Controller whose Panel receives the hint text; set once in the constructor.
        /// </summary>
        private CollectorRunController _controller;

        public CollectorRunService(CollectorRunController controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// Call this only once the controller's Panel exists, because it writes the hint into
        /// Panel.txBlHint. ServerCount, DiskNodes, TargetsOK and TargetsError start at 0, and
        /// TimeRemaining has no value yet. The Stop command stays enabled only while
        /// ProgressComplete is below 100, and it runs AppRunner.CancelCollector.
        /// </summary>
        public CollectorRunViewModel GetViewModel()
        {
            //get the queued targets
            var targets = ConnectionInstance.Targets;
            var engineTargets = _targetManager.GetTargets();
            // If either the queued list or the engine's list is null or empty, the grid starts
            // with no rows instead of failing.
            if (targets == null || targets.Count < 1 || engineTargets == null || engineTargets.Count < 1)
            {
                targets = new List<TargetViewModel>();
            }
            else
            {
                // Keeps only the queued targets that IsIncludedIn reports as present among the
                // engine targets; for example, three queued targets of which two are known to the
                // engine give two rows.
                var potentialTargets = targets.Where(x => x.IsIncludedIn(engineTargets));
                if (potentialTargets == null || potentialTargets.Count() < 1)
                {
                    targets = new List<TargetViewModel>();
                }
                else
                {
                    // ToList takes a snapshot, so the collection built below does not run the
                    // query again.
                    targets = potentialTargets.ToList();
                }
            }


            // The projected end is StartTime plus the configured Duration, so a 10:00 start with a
            // two-hour duration shows 12:00. The connections count adds the remote and local
            // target counts together.
            CollectorRunViewModel viewModel = new CollectorRunViewModel
            {
                CollectorRunName = new StringField { Label = Strings.GetString(Strings.StringIndex.CollectorRunViewModel_CollectorRunName_Label), Value = _targetManager.GetCRName() },
                StartTime = new Field<DateTime> { Label = Strings.GetString(Strings.StringIndex.CollectorRunViewModel_StartTime_Label), Value = AppRunner.StartTime },
                ProjectedEndTime = new Field<DateTime> { Label = Strings.GetString(Strings.StringIndex.CollectorRunViewModel_ProjectedEndTime_Label), Value = AppRunner.StartTime + AppRunner.Settings.Duration },
                TimeRemaining = new Field<TimeSpan> { Label = Strings.GetString(Strings.StringIndex.CollectorRunViewModel_TimeRemaining_Label) },
                RemoteAndLocalConnections = new Field<Int32> { Label = Strings.GetString(Strings.StringIndex.CollectorRunViewModel_RemoteAndLocalConnections_Label), Value = _targetManager.GetRemoteTargetCount() + _targetManager.GetLocalTargetCount() },
                ServerCount = new Field<Int32> { Label = Strings.GetString(Strings.StringIndex.CollectorRunViewModel_ServerCount_Label), Value = 0 },
                DiskNodes = new Field<Int32> { Label = Strings.GetString(Strings.StringIndex.CollectorRunViewModel_DiskNodes_Label), Value = 0 },
                ConnectedToWebService = new Field<Boolean> { Label = Strings.GetString(Strings.StringIndex.CollectorRunViewModel_ConnectedToWebService_Label), Value = AppRunner.WebServiceConnected },
                TargetsOK = new Field<Int32> { Label = Strings.GetString(Strings.StringIndex.CollectorRunViewModel_TargetsOK), Value = 0 },
                TargetsError = new Field<Int32> { Label = Strings.GetString(Strings.StringIndex.CollectorRunViewModel_TargetsError), Value = 0 },
                TargetColumnHeader = Strings.GetString(Strings.StringIndex.CollectorRunViewModel_TargetColumnHeader),
                StatusColumnHeader = Strings.GetString(Strings.StringIndex.CollectorRunViewModel_StatusColumnHeader),
                ServerCountColumnHeader = Strings.GetString(Strings.StringIndex.CollectorRunViewModel_ServerCountColumnHeader),
                DiskNodeCountColumnHeder = Strings.GetString(Strings.StringIndex.CollectorRunViewModel_DiskNodesCountColumnHeader),
                Hint = string.Format(Strings.GetString(Strings.StringIndex.CollectorRunViewModel_Hint), _targetManager.GetMetaFileAppUrl()),
                StopButtonText = Strings.GetString(Strings.StringIndex.CollectorRunViewModel_StopButtonText),
                Targets = new System.Collections.ObjectModel.ObservableCollection<TargetViewModel>(targets),
                TargetCountSelected = Strings.GetString(Strings.StringIndex.CollectorRunViewModel_CompactTargetAmountDiplay)
            };

            //wire up the command
            viewModel.Stop = new RelayCommand(x => viewModel.ProgressComplete < 100, x => AppRunner.CancelCollector());

            // AddTextWithLinks renders the formatted hint, which includes the meta file app URL,
            // into the panel's text block.
            _controller.Panel.txBlHint.AddTextWithLinks(viewModel.Hint);

            return viewModel;
        }

        /// <summary>
        /// Applies one progress report to the row whose Handle matches report.Target and returns
        /// the same collection, changed in place. A null report, a null target, or a null or empty
        /// collection is returned untouched, and an unknown target changes nothing.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<TargetViewModel> UpdateProgress(TargetProgressReport report, System.Collections.ObjectModel.ObservableCollection<TargetViewModel> existingTargets)
        {
            if (report == null || report.Target == null || existingTargets == null || existingTargets.Count() < 1)
            {
                return existingTargets;
            }

            var model = GetTargetViewModel(report.Target, existingTargets);
            if (model != null)
            {
                model.Status = report.TargetStatus;
            }

            return existingTargets;
        }

        /// <summary>
        /// Marks the matching row as TARGET_COMMUNICATION_ERROR. An unknown target leaves the list
        /// as it was.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<TargetViewModel> SetTargetCommunicationError(Target target, System.Collections.ObjectModel.ObservableCollection<TargetViewModel> existingTargets)
        {
            if (target == null || existingTargets == null || existingTargets.Count() < 1)
            {
                return existingTargets;
            }

            var model = GetTargetViewModel(target, existingTargets);
            if (model != null)
            {
                model.Status = TargetStatus.TARGET_COMMUNICATION_ERROR;
            }

            return existingTargets;
        }

        /// <summary>
        /// Returns the first row whose Handle equals the target's Handle, so when handles repeat
        /// only the first row is updated. Returns null when the inputs are null or empty, or when
        /// nothing matches.
        /// </summary>
        private TargetViewModel GetTargetViewModel(Target target, System.Collections.ObjectModel.ObservableCollection<TargetViewModel> existingTargets)
        {
            if (target == null || existingTargets == null || existingTargets.Count() < 1)
            {
                return null;
            }

            return existingTargets.FirstOrDefault(x => x.Handle == target.Handle);
        }

    }
}
