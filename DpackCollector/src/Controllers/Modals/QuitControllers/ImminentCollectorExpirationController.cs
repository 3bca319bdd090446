/*
 * Warns that the collector is about to expire and returns whether to continue. The message is
 * added as hyperlink text so that links in it are clickable. ShowExpirationWarningModal blocks in
 * ShowDialogModal and then returns Continue.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.QuitModals;
using DpackCollector.Services.Modals.QuitServices;

namespace DpackCollector.Controllers.Modals.QuitControllers
{
    public class ImminentCollectorExpirationController : BaseModalController<ImminentCollectorExpirationModal, ImminentCollectorExpirationService>
    {
        /// <summary>
        /// This is set while the dialog is open. It stays false if nothing sets it, so closing the
        /// warning any other way means not continuing.
        /// </summary>
        public bool Continue { get; set; }

        public ImminentCollectorExpirationController()
        {
            _service = new ImminentCollectorExpirationService(this);
            _modal = new ImminentCollectorExpirationModal();
            var viewModel = _service.GetViewModel();
            _modal.DataContext = viewModel;
            _modal.AddHyperlinkText(ref _modal.message, viewModel.Message);
        }

        public bool ShowExpirationWarningModal()
        {
            ShowDialogModal();
            return Continue;
        }
    }
}
