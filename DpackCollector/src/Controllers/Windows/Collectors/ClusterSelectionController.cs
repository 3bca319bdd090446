/*
 * Runs the cluster selection step that the NetApp, Isilon and Unity controllers each build. It
 * gets its view model from ClusterSelectionService for the given collection type and answers
 * credential requests from that service. It forwards every connection-modal call to a
 * ConnectToArrayController. A SUCCESS connection status moves the wizard to the next step without
 * user action.
 */
using DotNetPLog;
using DpackCollector.Controllers.Base;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controllers.Interfaces;
using DpackCollector.Controllers.Modals.ConnectToArrayController;
using DpackCollector.Controllers.Modals.Interfaces;
using DpackCollector.Controls.Windows.Collectors.NetApp;
using DpackCollector.Helper;
using DpackCollector.Models.DataModels;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Services.Windows.Collectors.Storage.NetApp;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Windows.Collectors
{
    public class ClusterSelectionController : LinkedListBaseController<_ClusterSelectionControl, ClusterSelectionService>, ICredentialsProvider, IConnectionControllerModal
    {
        /// <summary>
        /// Set here so the forwarding methods have a modal even before OpenModal is first called.
        /// OpenModal replaces it.
        /// </summary>
        private ConnectToArrayController connectionModal = new ConnectToArrayController();
        public ClusterSelectionController(CollectionType collectionType) : base(new _ClusterSelectionControl())
        {
            _service = new ClusterSelectionService(this);
            _panel.DataContext = _service.GetViewModel(collectionType);
            var model = (ClusterSelectionViewModel) _panel.DataContext;
            // Duration options are applied to the same model object that became the panel's
            // DataContext.
            _service.SetDurationOptions(model);
           
            var textblock = _panel.txbParagraphThree;
            _panel.AddHyperlinkText(ref textblock, model.ParagraphThree);
        }

        #region ICredentialsProvider Implementation
        public CredentialsResponseModel GetCredentials(string userName, bool passwordIsCached, string targetDisplayName)
        {
            // None of the three arguments is used; the response comes entirely from the service.
            return (_service.GetCredentialsResponseModel());
        }
        #endregion

        public void OpenModal()
        {
            // A fresh modal is created on each open, so every later forwarding call reaches the
            // most recently opened one.
            connectionModal = new ConnectToArrayController();
            connectionModal.OpenModal();
        }

        #region IConnectionControllerModal Implementation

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
            connectionModal.UpdateConnectionStatus(target, status);

            // Only SUCCESS advances the wizard. GoNext(false) runs after the modal has already
            // been given the status.
            if(status == ConnectionStatusType.SUCCESS)
                GoNext(false);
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
        {
            
        }
        #endregion
    }
}
