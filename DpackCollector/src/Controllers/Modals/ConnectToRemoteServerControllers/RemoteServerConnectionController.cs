/*
 * Wraps the remote-server modal as a REMOTE connection controller. Its service is given the
 * select-servers step controller, and Retry reconnects using what the modal currently shows.
 */
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.ConnectToRemoteServerModals;
using DpackCollector.Models.ViewModels.Modals.ConnectToRemoteServerViewModels;
using DpackCollector.Services.Modals.ConnectToRemoteServerViewModels;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Modals.ConnectToRemoteServerControllers
{
    public class RemoteServerConnectionController : ConnectionControllerBaseTemp<RemoteServerConnectionModal, RemoteServerConnectionService>
    {
        public RemoteServerConnectionController(SelectServersStepController parentController) : base(ConnectionType.REMOTE)
        {
            _service = new RemoteServerConnectionService(this, parentController);

            _modal = new RemoteServerConnectionModal();
            _modal.DataContext = _service.GetViewModel();
        }

        /// <summary>
        /// The address and protocol are read from the modal's current view model. A retry therefore
        /// uses whatever the user last entered, not the values from the first attempt.
        /// </summary>
        public void Retry()
        {
            var dataContext = (RemoteServerConnectionViewModel)_modal.DataContext;

            _service.ConnectToRemote(dataContext.Address.Value, dataContext.SelectedProtocol.TargetProtocol);
        }
    }
}
