/*
 * Chain steps that also receive collection progress. The non-generic base adds per-target progress
 * and communication-error callbacks to LinkedListBaseController, so these steps can sit in the
 * same chain as any other step. The generic form keeps a panel and a modal service and sets the
 * panel's visibility as the step becomes active or inactive.
 */
using DotNetPLog;
using DpackCollector.Controllers.Interfaces;
using DpackCollector.Controls.Base;

namespace DpackCollector.Controllers.Base
{
    public abstract class LinkedListBasePerformanceController : LinkedListBaseController, ICollectorRunProgress
    {

        protected LinkedListBasePerformanceController()
        {
        }
        public abstract void SetTargetCommunicationError(Target target);
        public abstract void UpdateProgress(TargetProgressReport report);
    }
    public abstract class LinkedListBasePerformanceController<TPanel, TService> : LinkedListBasePerformanceController
       where TPanel : WizardPanelControl, new()
        where TService : DpackCollector.Services.Modals.Base.BaseModalService
    {
        protected TPanel _panel;
        protected TService _service;

        public LinkedListBasePerformanceController(TPanel panel)
        {
            _panel = panel;
        }

        public virtual TPanel Panel { get { return _panel; } }

        public override void SetStepActive()
        {
            _panel.Visibility = System.Windows.Visibility.Visible;
        }

        public override void SetStepInactive()
        {
            _panel.Visibility = System.Windows.Visibility.Collapsed;
        }
    }
}
