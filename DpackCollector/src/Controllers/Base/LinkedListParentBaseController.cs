/*
 * Holds a wizard's two entry steps and its panel grid. Unlike AssetTypeBase, its constructor does
 * not build any steps: InitializeStepControllers and StepChainOfResponsibility are declared here,
 * but a derived class must call them itself.
 */
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controls.Base;

namespace DpackCollector.Controllers.Base
{
    public abstract class LinkedListParentBaseController
    {
        private LinkedListBaseController _createSiokit;
        private LinkedListBaseController _uploadNow;
        protected CollectorProcessController _controller;

        public LinkedListParentBaseController(CollectorProcessController controller)
        {
            _controller = controller;
        }

        protected abstract void InitializeStepControllers();
        protected abstract void StepChainOfResponsibility();

        /// <summary>
        /// RunNow true enters through the upload-now step, and false through the create-siokit
        /// step. Both require SetSteps first. The performance-collection setting chooses the
        /// successor branch inside the entered chain.
        /// </summary>
        public virtual void GoNext(bool RunNow)
        {
            if (RunNow)
            {
                _uploadNow.GoNext(AppRunner.Settings.WithPerformanceCollection);
            }
            else
            {
                _createSiokit.GoNext(AppRunner.Settings.WithPerformanceCollection);
            }
        }

        public virtual void SetSteps(LinkedListBaseController createSiokit, LinkedListBaseController uploadNow)
        {
            _createSiokit = createSiokit;
            _uploadNow = uploadNow;
        }

        /// <summary>
        /// A null panel or a missing grid is ignored here and in RemovePanel.
        /// </summary>
        protected void AddPanel(WizardPanelControl panel)
        {
            if (panel == null || _controller.BaseCollectorLayout.grdCollectorProcess == null)
            {
                return;
            }

            _controller.BaseCollectorLayout.grdCollectorProcess.Children.Add(panel);
        }

        protected void RemovePanel(WizardPanelControl panel)
        {
            if (panel == null || _controller.BaseCollectorLayout.grdCollectorProcess == null)
            {
                return;
            }

            _controller.BaseCollectorLayout.grdCollectorProcess.Children.Remove(panel);
        }
    }
}
