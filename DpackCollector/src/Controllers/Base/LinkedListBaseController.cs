/*
 * Two-way wizard chain. Each step holds a primary successor, an optional secondary successor and
 * the step it was reached from. GoNext hides the current step and shows the next step that
 * CanBeActive allows, skipping the rest. GoBack reshows the recorded caller. Links are wired
 * through SetChainLinks, and the generic subclass maps active and inactive onto its panel's
 * visibility.
 */
using DpackCollector.Controllers.Interfaces;
using DpackCollector.Controls.Base;
using DpackCollector.Services.Modals.Base;

namespace DpackCollector.Controllers.Base
{
    public abstract class LinkedListBaseController : ILinkedListController, IBelongsToChain
    {
        private LinkedListBaseController _successor;
        private LinkedListBaseController _secondarySuccessor;
        /// <summary>
        /// Set by the step that moves here. It stays null on a step that was shown directly, which
        /// makes CanGoBack false.
        /// </summary>
        protected LinkedListBaseController _caller;

        public LinkedListBaseController()
        {

        }

        public abstract void SetStepActive();
        public abstract void SetStepInactive();

        public bool CanGoBack
        {
            get
            {
                return _caller != null;
            }
        }

        public virtual bool CanBeActive()
        {
            return true;
        }

        /// <summary>
        /// Example: with links A→B→C and B.CanBeActive false, A.GoNext() hides A and calls
        /// B.GoNext(false, A). B hides itself again, C gets _caller A and is shown, so C.GoBack
        /// returns to A. A true flag with no secondary successor falls back to the primary
        /// successor. The flag is passed down the skip chain. With neither successor set, this step
        /// only hides itself and no step is shown.
        /// </summary>
        public void GoNext(bool GoSecondarySuccessor = false, LinkedListBaseController caller = null)
        {
            SetStepInactive();

            if (GoSecondarySuccessor && _secondarySuccessor != null)
            {
                if (_secondarySuccessor.CanBeActive())
                {
                    // When steps were skipped, the caller passed in is the step that started the
                    // hop, so Back lands there rather than on a skipped step.
                    _secondarySuccessor._caller = (caller == null ? this : caller);

                    _secondarySuccessor.SetStepActive();
                }
                else
                {
                    _secondarySuccessor.GoNext(GoSecondarySuccessor, (caller == null ? this : caller));
                }
            }
            else if (_successor != null)
            {
                if (_successor.CanBeActive())
                {
                    _successor._caller = (caller == null ? this : caller);

                    _successor.SetStepActive();
                }
                else
                {
                    _successor.GoNext(GoSecondarySuccessor, (caller == null ? this : caller));
                }
            }
        }

        /// <summary>
        /// Shows the caller without checking its CanBeActive and leaves the caller's own _caller as
        /// it was, so repeated Back walks the recorded path.
        /// </summary>
        public void GoBack()
        {
            SetStepInactive();

            if (_caller != null)
            {
                _caller.SetStepActive();
            }
        }

        public void SetChainLinks(LinkedListBaseController successor, LinkedListBaseController secondarySuccessor = null)
        {
            _successor = successor;
            _secondarySuccessor = secondarySuccessor;
        }
    }

    public abstract class LinkedListBaseController<TPanel, TService> : LinkedListBaseController
        where TPanel : WizardPanelControl, new()
    {
        protected TPanel _panel;
        protected TService _service;

        public LinkedListBaseController(TPanel panel)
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
