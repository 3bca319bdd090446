/*
 * Generic base for window services: it holds the controller passed in and the TargetManager
 * singleton, and each subclass must build its view model in GetViewModel.
 */
using DpackCollector.Controllers.Windows.Interfaces;

namespace DpackCollector.Services.Windows.Base
{
    public abstract class ServiceBase<TController, TViewModel> : IService<TViewModel>
    {
        protected TargetManager _targetManager;
        protected TController _controller;
        /// <summary>
        /// Nothing here assigns _viewModel; that is left to subclasses.
        /// </summary>
        protected TViewModel _viewModel;

        #region Constructors

        public ServiceBase(TController controller)
        {
            _targetManager = TargetManager.Instance;
            _controller = controller;
        }

        #endregion

        #region Abstract Methods

        public abstract TViewModel GetViewModel();

        #endregion
    }
}
