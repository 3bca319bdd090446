/*
 * Base for per-asset-type wizards. The constructor builds the step controllers and links them into
 * a chain. The collection run then enters through one of two stored entry steps, chosen by the
 * output option. SetSteps must be called before CollectionStarted or GoToCollection, because both
 * read the entry steps it stores. Panels are placed in the grid of the process controller passed
 * in.
 */
using DpackCollector.Controllers.Collectors;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Base
{
    public abstract class AssetTypeBase : IAssetTypeController
    {
        private LinkedListBaseController _createSiokit;
        private LinkedListBaseController _uploadNow;
        protected CollectorProcessController _controller;
        protected abstract void InitializeStepControllers();
        protected abstract void StepChainOfResponsibility();

        public abstract void StartConnection();

        protected TargetManager _targetManager = TargetManager.Instance;

        /// <summary>
        /// InitializePages runs the two abstract overrides here, before any derived constructor
        /// body runs. Those overrides therefore cannot rely on fields that a derived constructor
        /// sets.
        /// </summary>
        public AssetTypeBase(CollectorProcessController controller)
        {
            _controller = controller;

            InitializePages();
        }

        public virtual void GoNext(bool RunNow) { }

        public virtual void SetSteps(LinkedListBaseController createSiokit, LinkedListBaseController uploadNow)
        {
            _createSiokit = createSiokit;
            _uploadNow = uploadNow;
        }

        public virtual void BeginCollection()
        {
            AppRunner.BeginCollection();
        }

        public virtual void CollectionStarted()
        {
            // Any output option other than CreatePackage enters the upload-now branch.
            // CreatePackage enters the create-siokit branch.
            GoToCollection(AppRunner.Settings.OutputOption != CollectorRunOutputOptions.CreatePackage);
        }

        public virtual void CollectionComplete(ProgressStatus status, string fileName = "")
        {
            AppRunner.CollectionDone(status, fileName);
        }

        protected void AddPanel(Controls.Base.WizardPanelControl panel)
        {
            // A null panel or a missing grid turns this into a no-op rather than an error; the
            // same holds in RemovePanel.
            if (panel == null || _controller.BaseCollectorLayout.grdCollectorProcess == null)
            {
                return;
            }

            _controller.BaseCollectorLayout.grdCollectorProcess.Children.Add(panel);
        }

        protected void RemovePanel(Controls.Base.WizardPanelControl panel)
        {
            if (panel == null || _controller.BaseCollectorLayout.grdCollectorProcess == null)
            {
                return;
            }

            _controller.BaseCollectorLayout.grdCollectorProcess.Children.Remove(panel);
        }

        /// <summary>
        /// GoNext is called on the entry step itself, so that step is hidden and its successor is
        /// shown. The performance-collection setting becomes GoSecondarySuccessor, so when it is
        /// on, the entry step's secondary successor is tried first.
        /// </summary>
        public void GoToCollection(bool uploadNow)
        {
            if (uploadNow)
            {
                _uploadNow.GoNext(AppRunner.Settings.WithPerformanceCollection);
            }
            else
            {
                _createSiokit.GoNext(AppRunner.Settings.WithPerformanceCollection);
            }
        }

        private void InitializePages()
        {
            InitializeStepControllers();

            StepChainOfResponsibility();
        }
    }
}
