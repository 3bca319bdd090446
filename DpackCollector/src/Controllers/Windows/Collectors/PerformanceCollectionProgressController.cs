/*
 * Shows per-target progress for the NetApp performance collection. Until LoadViewModel sets a
 * PerformanceCollectionProgressViewModel as the DataContext, both update methods return without
 * effect. Each update hands the current target list to the service and stores the list it returns
 * back on the model. SignalRunCompleted ends the run and moves to the next screen.
 */
using System;
using DotNetPLog;
using DpackCollector.Controllers.Interfaces;
using DpackCollector.Controls.Windows.Collectors.NetApp;
using DpackCollector.Controllers.Base;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Services.Windows.Collectors;
using DpackCollector.Services.Windows.Collectors.Storage.NetApp;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Windows.Collectors
{
    public class PerformanceCollectionProgressController : LinkedListBasePerformanceController<_PerformanceCollectionProgressControl, PerformanceCollectionProgressService>, ICollectorRunProgress
    {
        public PerformanceCollectionProgressController() : base(new _PerformanceCollectionProgressControl())
        {
            _service = new PerformanceCollectionProgressService(this);
        }

        public void LoadViewModel()
        {
            _panel.DataContext = _service.GetViewModel();
            _panel.UpdateProgress();
            
        }

        public override void SetTargetCommunicationError(Target target)
        {
            if(_panel == null || _panel.DataContext == null || !(_panel.DataContext is PerformanceCollectionProgressViewModel))
                return;
            var model = (PerformanceCollectionProgressViewModel)(_panel.DataContext);
            if(model == null)
                return;
            model.Targets = _service.SetTargetCommunicationError(target, model.Targets);
        }

        public override void UpdateProgress(TargetProgressReport report)
        {

            // The whole update runs inside AppRunner.Invoke, so the DataContext checks are made
            // when the delegate executes, not when the report arrives.
            AppRunner.Invoke(new Action(() =>
            {
                if (_panel == null || _panel.DataContext == null || !(_panel.DataContext is PerformanceCollectionProgressViewModel)) 
                    return;
                var model = (PerformanceCollectionProgressViewModel)(_panel.DataContext);
                if(model == null)
                    return;
                var targets = _service.UpdateProgress(report, model.Targets);
                model.Targets = targets;
            }));
        }

        public void SignalRunCompleted(ProgressStatus status)
        {
            // The status argument is not passed on: CollectionDone always receives None and an
            // empty file name.
            AppRunner.CollectionDone(ProgressStatus.None, "");
            // Clearing the flag lets NetAppController.CollectionStarted proceed on the next run.
            AppRunner.IsCollecting = false;
            _service.ProgressNextScreen();
        }
    }
}
