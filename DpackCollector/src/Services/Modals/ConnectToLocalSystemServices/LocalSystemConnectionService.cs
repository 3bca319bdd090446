/*
 * Builds the view model for the local-system connection dialog and handles its two actions.
 * StartConnection asks the inherited target manager to add the local machine as a target. Cancel
 * cancels the connection for the current target and then closes the dialog.
 */
using DotNetPLog;
using DpackCollector.Controllers.Modals.ConnectToLocalSystemControllers;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Modals.ConnectoToLocalSystemViewModels;

namespace DpackCollector.Services.Modals.ConnectToLocalSystemServices
{
    public class LocalSystemConnectionService : Controllers.Modals.Base.ConnectionServiceBase<LocalSystemConnectionController, LocalSystemConnectionViewModel>
    {
        public LocalSystemConnectionService(LocalSystemConnectionController controller) : base(controller)
        {
        }

        public LocalSystemConnectionViewModel GetViewModel()
        {
            LocalSystemConnectionViewModel viewModel = new LocalSystemConnectionViewModel
            {
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel),
                Cancel = new RelayCommand((x) => Cancel()),
            };

            // Kept in the inherited field so base-class code works on the same instance the dialog
            // is bound to.
            _viewModel = viewModel;
            return viewModel;
        }

        public void StartConnection()
        {
            _targetManager.AddLocalSystemAsTarget();
        }

        private void Cancel()
        {
            _targetManager.CancelTargetConnection(_target);
            _controller.CloseModal();
        }
    }
}
