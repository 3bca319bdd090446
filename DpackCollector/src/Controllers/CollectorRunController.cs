/*
 * Keeps the main window's run view in step with progress reports. LoadViewModel sets the window's
 * data context from the service and refreshes its progress display. Each UpdateProgress report
 * then runs inside an action passed to AppRunner.Invoke: it records the web-service connection on
 * AppRunner, has the service merge the report into the view model's target list, and recomputes
 * the OK and error totals. SetTargetCommunicationError asks the service to mark one target in that
 * same list. Both update paths do nothing until a CollectorRunViewModel is the data context, so
 * LoadViewModel has to be called before either of them has any effect.
 */
using DotNetPLog;
using DpackCollector.Controllers.Base;
using DpackCollector.Models.ViewModels;
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Services.Windows;
using DpackCollector.Services.Windows.Base;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace DpackCollector.Controllers
{
    public class CollectorRunController : LinkedListBasePerformanceController<MainWindow, CollectorRunService>
    {
        /// <summary>
        /// The window is created here and handed to the base, and the service receives this
        /// controller.
        /// </summary>
        public CollectorRunController() : base(new MainWindow())
        {
            _service = new CollectorRunService(this);
        }

        public void LoadViewModel()
        {
            _panel.DataContext = _service.GetViewModel();
            _panel.UpdateProgress();
        }

        public override void UpdateProgress(TargetProgressReport report)
        {
            AppRunner.Invoke(new Action(() =>
            {
                // This flag is set before the data-context check, so it is updated even when the
                // panel has no run view model yet.
                AppRunner.WebServiceConnected = report.WebServiceStatus == WebServiceStatus.WEBSERVICE_CONNECTED;

                // Reports that arrive before LoadViewModel, or while another view model is bound,
                // are dropped after the flag above is set.
                if (_panel == null || _panel.DataContext == null || !(_panel.DataContext is CollectorRunViewModel))
                {
return;
                }

                var model = (CollectorRunViewModel)_panel.DataContext;
if (model == null) { return; }

                // The service returns the list that replaces model.Targets below; the totals are
                // counted on that returned list, not the old one.
                var targets = _service.UpdateProgress(report, model.Targets);

                // Only TARGET_CONNECTED and TARGET_ERROR are counted, so targets in any other status
                // are in neither total. For example, 5 targets with 3 connected, 1 error and 1 other
                // give OK 3 and Error 1.
                model.TargetsOK.Value = targets.Where(w => w.Status == DotNetPLog.TargetStatus.TARGET_CONNECTED).Count();
                model.TargetsError.Value = targets.Where(w => w.Status == DotNetPLog.TargetStatus.TARGET_ERROR).Count();

                model.Targets = targets;

                // Only the OpticalPrime collection type shows the web-service connection; for any
                // other type ConnectedToWebService stays false even while
                // AppRunner.WebServiceConnected is true.
                if (AppRunner.Settings.CurrentCollectionType == Utility.Enums.CollectionType.OpticalPrime)
                {
                    model.ConnectedToWebService.Value = report.WebServiceStatus == WebServiceStatus.WEBSERVICE_CONNECTED;
                }
                else
                {
                    model.ConnectedToWebService.Value = false;
                }
            }));
        }

        /// <summary>
        /// Unlike UpdateProgress, this runs directly on the calling thread and does not go through
        /// AppRunner.Invoke.
        /// </summary>
        public override void SetTargetCommunicationError(Target target)
        {
            if (_panel == null || _panel.DataContext == null || !(_panel.DataContext is CollectorRunViewModel))
            {
return;
            }

            var model = (CollectorRunViewModel)_panel.DataContext;
if (model == null) { return; }

            model.Targets = _service.SetTargetCommunicationError(target, model.Targets);
        }
    }
}
