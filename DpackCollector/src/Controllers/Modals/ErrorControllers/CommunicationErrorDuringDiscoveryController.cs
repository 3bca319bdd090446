/*
 * Shows a communication error that occurred during discovery and asks whether to retry.
 * GetRetryConnectionResponse opens the dialog, blocks until it closes, and then returns
 * DoRetryConnection. Whatever sets that property while the dialog is open decides the answer. The
 * window is added to AppRunner's stack on open and removed on close.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.ErrorModals;
using DpackCollector.Services.Modals.ErrorServices;

namespace DpackCollector.Controllers.Modals.ErrorControllers
{
    public class CommunicationErrorDuringDiscoveryController : BaseModalController<CommunicationErrorDuringDiscoveryModal, CommunicationErrorDuringDiscoveryService>
    {
        public CommunicationErrorDuringDiscoveryController(string title, string body)
        {
            _service = new CommunicationErrorDuringDiscoveryService(this);
            _modal = new CommunicationErrorDuringDiscoveryModal()
            {
                DataContext = _service.GetViewModel(title, body)
            };
        }

        /// <summary>
        /// Starts false, so closing the dialog without setting it means no retry. Because the value
        /// persists, reusing the controller carries the last answer over.
        /// </summary>
        public bool DoRetryConnection { get; set; }

        public bool GetRetryConnectionResponse()
        {
            OpenModal();
            // OpenModal blocks in ShowDialog, so this returns the value as it stood when the
            // window closed. If there is no modal, it returns at once with the current value.
            return DoRetryConnection;
        }

        public override void OpenModal()
        {
            if (_modal == null)
            {
                return;
            }

            AppRunner.AddWindowToStack(_modal);
            _modal.ShowDialog();
        }

        public override void CloseModal()
        {
            if (_modal == null)
            {
                return;
            }

            AppRunner.RemoveWindowFromStack(_modal);
            _modal.Close();
        }
    }
}
