/*
 * Separate wizard chain with the same navigation rules as LinkedListBaseController. It is a
 * distinct type, so its steps link only to other LinkedListControllerBase steps, and it offers no
 * CanGoBack. Each step keeps a primary successor, a secondary successor and the caller it was
 * reached from. GoNext skips steps whose CanBeActive is false, and GoBack reshows the caller.
 */
using DpackCollector.Controllers.Interfaces;
using DpackCollector.Controls.Base;
using DpackCollector.Services.Modals.Base;

namespace DpackCollector.Controllers.Base
{
    public abstract class LinkedListControllerBase : ILinkedList
    {
        private LinkedListControllerBase _successor;
        private LinkedListControllerBase _secondarySuccessor;
        protected LinkedListControllerBase _caller;

        protected LinkedListControllerBase()
        {

        }
        public abstract void SetStepActive();
        public abstract void SetStepInactive();

        public virtual bool CanBeActive()
        {
            return true;
        }

        /// <summary>
        /// Example: A.SetChainLinks(B, C) and then A.GoNext(true). If C can be active, C gets
        /// _caller A and is shown. Otherwise C.GoNext(true, A) continues along C's secondary
        /// successor, or its primary one when it has none, and the first step that can be active
        /// gets _caller A. With neither successor set, A is hidden and nothing is shown.
        /// </summary>
        public void GoNext(bool GoSecondarySuccessor = false, LinkedListControllerBase caller = null)
        {
            SetStepInactive();

            if (GoSecondarySuccessor && _secondarySuccessor != null)
            {
                if (_secondarySuccessor.CanBeActive())
                {
                    // A skipped step passes on the original caller, so Back returns to the step
                    // that started the hop rather than to a skipped step.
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
        /// Does not consult CanBeActive. A step shown without GoNext has a null caller, so Back
        /// only hides it.
        /// </summary>
        public void GoBack()
        {
            SetStepInactive();

            if (_caller != null)
            {
                _caller.SetStepActive();
            }
        }

        public void SetChainLinks(LinkedListControllerBase successor, LinkedListControllerBase secondarySuccessor = null)
        {
            _successor = successor;
            _secondarySuccessor = secondarySuccessor;
        }
    }

    public abstract class LinkedListControllerBase<TPanel, TService> : LinkedListControllerBase
        where TPanel : WizardPanelControl, new()
    {
        protected TPanel _panel;
        protected TService _service;

        public LinkedListControllerBase(TPanel panel)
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
