/*
 * Service behind the connect-to-array modal. It builds the modal's view model, keeps it for the
 * base class's status updates, and connects the cancel button to cancelling the connection and
 * closing the modal.
 */
using DotNetPLog;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Modals.ConnectToArrayViewModel;
using DpackCollector.Utility;

namespace DpackCollector.Services.Modals.ConnectToArrayServices
{
    public sealed class ConnectToArrayService : Controllers.Modals.Base.ConnectionServiceBase<Controllers.Modals.ConnectToArrayController.ConnectToArrayController, ConnectToArrayViewModel>
    {
        public ConnectToArrayService(Controllers.Modals.ConnectToArrayController.ConnectToArrayController controller) : base(controller) { }

        public ConnectToArrayViewModel GetViewModel()
        {
            // Both texts come from the string table. ConnectingText is later filled with the
            // target's name by the base class's status update.
            ConnectToArrayViewModel viewModel = new ConnectToArrayViewModel()
            {
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel),
                ConnectingText = Strings.GetString(Strings.StringIndex.ConnectToArray_ConnetingText)
            };

            viewModel.CancelButtonAction = new RelayCommand(x => Cancel());

            // Stored so the base class's status updates reach this view model. Until this runs,
            // those updates have no view model to write to.
            _viewModel = viewModel;

            return viewModel;
        }

        public void Cancel()
        {
            // Cancels using the target captured from the first status update, then closes the
            // modal whatever that call does.
            _targetManager.CancelTargetConnection(_target);
            _controller.CloseModal();
        }
    }
}
