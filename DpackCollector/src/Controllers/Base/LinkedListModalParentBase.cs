/*
 * Chain step that owns a connection modal as _child and implements IConnection. Connection start,
 * progress and outcome callbacks are abstract, so each concrete step supplies them. Status updates
 * and connection errors are passed through to the child by default.
 */
using DotNetPLog;
using DpackCollector.Controllers.Modals.Interfaces;
using DpackCollector.Controls.Base;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Base
{
    public abstract class LinkedListModalParentBase<TPanel, TService, TChild> : LinkedListBaseController<TPanel, TService>, IConnection
        where TPanel : WizardPanelControl, new()
        where TService : BaseModalService
        where TChild : IModalController, IConnectionController
    {
        /// <summary>
        /// Not set by this constructor. A derived class must assign it before any
        /// UpdateConnectionStatus or SetConnectionError call, or those forwards throw
        /// NullReferenceException.
        /// </summary>
        protected TChild _child;

        public LinkedListModalParentBase(TPanel panel) : base(panel)
        {

        }

        public abstract void StartConnection(string address);

        public abstract void ConnectionToTargetStarted(Target target);
        public abstract void ConnectionToTargetCancelled(Target target);
        public abstract void ConnectionToTargetCancelled(string targetDisplayName);
        public abstract void ConnectionToTargetComplete(Target target);
        public abstract void ConnectionToTargetFailed(Target target);

        /// <summary>
        /// Abstract, unlike SetConnectionError below, so each step decides how a communication
        /// error is shown instead of handing it to the child.
        /// </summary>
        public abstract void SetTargetCommunicationError(Target target, string title, string body);

        public virtual void UpdateConnectionStatus(Target target, ConnectionStatusType status)
        {
            _child.UpdateConnectionStatus(target, status);
        }

        public virtual void UpdateConnectionStatus(Target target, string display, int progress)
        {
            _child.UpdateConnectionStatus(target, display, progress);
        }

        public virtual void UpdateConnectionStatus(string targetDisplayName, ConnectionStatusType connectionStatusType)
        {
            _child.UpdateConnectionStatus(targetDisplayName, connectionStatusType);
        }

        /// <summary>
        /// Also left abstract, so the step itself handles percentage progress rather than the
        /// child's progress overload above.
        /// </summary>
        public abstract void UpdateTargetConnectionProgress(Target target, string display, int progressPercent);

        public virtual void SetConnectionError(Target target, string title, string body)
        {
            _child.SetConnectionError(target, title, body);
        }
    }
}
