/*
 * Drives the add-array step: the constructor builds the panel and binds a view model chosen by
 * collection type, and the connection callbacks forward status and errors to a connect-to-array
 * modal. On a successful connection the panel is also updated. Every modal call goes to whichever
 * modal instance the field holds at that moment, so calls made after OpenModal reach the newly
 * opened modal.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controllers.Modals.ConnectToArrayController;
using DpackCollector.Controllers.Modals.Interfaces;
using DpackCollector.Controls.Windows.Collectors;
using DpackCollector.Helper;
using DpackCollector.Models.DataModels;
using DpackCollector.Services.Collectors.Shared;
using DpackCollector.Utility.Attributes;
using DpackCollector.Utility.Enums;
using DotNetPLog;

namespace DpackCollector.Controllers.Windows.Collectors
{
    public class AddArrayController : LinkedListBaseController<_AddArrayControl, AddArrayService>, ICredentialsProvider, IConnectionControllerModal
    {
        /// <summary>
        /// Starts with an instance so the forwarding methods have a modal to call even before
        /// OpenModal runs; OpenModal replaces it.
        /// </summary>
        private ConnectToArrayController connectionModal = new ConnectToArrayController();
        /// <summary>
        /// The type picks the view model the service returns; with no argument it is Avamar.
        /// </summary>
        public AddArrayController(CollectionType type = CollectionType.Avamar) : base(new _AddArrayControl())
        {
            _service = new AddArrayService(this);
            _panel.DataContext = _service.GetViewModel(type);
        }

        public CredentialsResponseModel GetCredentials(string userName, bool passwordIsCached, string targetDisplayName)
        {
            return _service.GetCredentialsResponseModel();
        }

        public void OpenModal()
        {
            // A fresh modal for each opening, so later status and error calls reach this one
            // rather than one opened earlier.
            connectionModal = new ConnectToArrayController();
            connectionModal.OpenModal();
        }

        public void ShowDialogModal()
        {
            connectionModal.ShowDialogModal();
        }

        public void CloseModal()
        {
            connectionModal.CloseModal();
        }

        public void HideModal()
        {
            connectionModal.HideModal();
        }

        public void UpdateConnectionStatus(Target target, ConnectionStatusType status)
        {
            // On success the target's name is added to the array list and the address, user name
            // and password boxes are emptied, all before the modal is told; any other status only
            // reaches the modal.
            if (status == ConnectionStatusType.SUCCESS)
            {
                _panel.lsbArrays.Items.Add(target.Name);
                _panel.txtAddress.Text = "";
                _panel.txtUsername.Text = "";
                _panel.pwdPassword.Password = "";
            }
            connectionModal.UpdateConnectionStatus(target, status);
        }

        public void UpdateConnectionStatus(Target target, string display, int progress)
        {
            connectionModal.UpdateConnectionStatus(target, display, progress);
        }

        public void UpdateConnectionStatus(string targetDisplayName, ConnectionStatusType connectionStatusType)
        {
            connectionModal.UpdateConnectionStatus(targetDisplayName, connectionStatusType);
        }

        public void SetConnectionError(Target target, string title, string body)
        {
            connectionModal.SetConnectionError(target, title, body);
        }

        public void RetryConnection()
        {}
    }
}
