/*
 * Base for services behind connection-progress modals, which relay status from a target connection
 * into a view model and close the modal through the controller. _target is captured from the first
 * status update that carries one and then stays fixed. _viewModel is never set here, so a derived
 * class must assign it (ConnectToArrayService does so in GetViewModel) before any status or error
 * update arrives.
 */
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Modals.Base
{
    public abstract class ConnectionServiceBase<TController, TViewModel> : Interfaces.IConnectionServiceModal
        where TController : Interfaces.IConnectionControllerModal
        where TViewModel : Interfaces.IConnectionViewModelModal

    {
        /// <summary>
        /// Used to close the modal once a connection has finished.
        /// </summary>
        protected TController _controller;
        protected TViewModel _viewModel;

        /// <summary>
        /// Set from the first non-null target passed to the status overload and kept afterwards.
        /// </summary>
        protected DotNetPLog.Target _target;

        protected TargetManager _targetManager { get { return TargetManager.Instance; } }

        public ConnectionServiceBase(TController controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// Adopts the first target seen. ConnectingText is used as a format string and filled with
        /// that target's name only on that first call, so later calls don't format it again. A
        /// SUCCESS or FAILED status closes the modal. If neither argument nor field holds a target,
        /// nothing happens.
        /// </summary>
        public virtual void UpdateConnectionStatus(DotNetPLog.Target target, ConnectionStatusType status)
        {
            if (target == null && _target == null)
                return;

            if (_target == null)
            {
                _target = target;
                _viewModel.ConnectingText = string.Format(_viewModel.ConnectingText, _target.Name);
            }

            if (status == ConnectionStatusType.SUCCESS || status == ConnectionStatusType.FAILED)
                _controller.CloseModal();
        }

        /// <summary>
        /// Copies the display text and progress value straight into the view model; calls without a
        /// target are ignored.
        /// </summary>
        public virtual void UpdateConnectionStatus(DotNetPLog.Target target, string displayStatus, int progress)
        {
            if (target == null)
                return;

            _viewModel.Status = displayStatus;
            _viewModel.Progress = progress;
        }

        public virtual void UpdateConnectionStatus(string targetDisplayName, ConnectionStatusType connectionStatusType)
        {
            if (string.IsNullOrEmpty(targetDisplayName))
                return;
        }

        public virtual void SetConnectionError(DotNetPLog.Target target, string title, string body)
        {
            if (target == null)
                return;

            // Progress is reset to zero and the error body takes the place of the status line.
            _viewModel.Progress = 0;
            _viewModel.Status = body;
        }
        public virtual void RetryConnection() 
        { 
        }
    }
}
