/*
 * Backs the modal shown while a connection to a remote server is under way, whose only action is
 * cancel. GetViewModel stores its view model in the field inherited from ConnectionServiceBase and
 * wires the cancel button to Cancel. Cancel works on the target manager and the current target
 * held by that base class.
 */
using DotNetPLog;
using static DotNetPLog.Strings;
using DpackCollector.Utility.Enums;
using System.Windows;
using DpackCollector.Models.Commands;
using DpackCollector.Controllers.Modals.ConnectToRemoteServerControllers;
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Models.ViewModels.Modals.ConnectToRemoteServerViewModels;
using DpackCollector.Helper;
namespace DpackCollector.Services.Modals.ConnectToRemoteServerServices
{
    public class ConnectToServerListService : ConnectionServiceBase<ConnectToServerListController, ConnectToServerListViewModel>
    {
        public ConnectToServerListService(ConnectToServerListController controller) : base(controller)
        {

        }

        public ConnectToServerListViewModel GetViewModel()
        {
            ConnectToServerListViewModel viewModel = new ConnectToServerListViewModel()
            {
                CancelButtonText = Strings.GetString(StringIndex.GenericButtonText_Cancel),
                ConnectingText = Strings.GetString(StringIndex.LABEL_CONNECTING)
            };

            viewModel.CancelButtonAction = new RelayCommand(x => this.Cancel());

            this._viewModel = viewModel;

            return viewModel;
        }

        /// <summary>
        /// Order matters: the connection is stopped before the modal closes, and the helper is told
        /// of the cancellation last.
        /// </summary>
        public void Cancel()
        {
            // Uses whichever target the base class last recorded, so the same _target is passed to
            // both the manager and the helper.
            this._targetManager.CancelTargetConnection(this._target);
            this._controller.CloseModal();
            SingeltonBase<ConnectionHelper>.Instance.ConnectionToTargetCancelled(this._target);
        }
    }
}
