/*
 * Base for credential services: holds the controller and a view model slot, and leaves building
 * the credentials response to each derived class.
 */
using DpackCollector.Models.DataModels;

namespace DpackCollector.Controllers.Modals.Base
{
    public abstract class CredentialsServiceBase<TController, TViewModel> : ICredentialService
    {
        protected TController _controller;
        protected TViewModel _viewModel;

        protected TargetManager _targetManager { get { return TargetManager.Instance; } }

        public CredentialsServiceBase(TController controller) { _controller = controller; }

        /// <summary>
        /// Derived classes build the response from their own view model state.
        /// </summary>
        public abstract CredentialsResponseModel GetCredentialsResponseModel();
    }
}
