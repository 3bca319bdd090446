/*
 * Builds a modal that warns the collector is close to expiring. Its message is formatted from the
 * DLL version and a download address under MetaFileHelper.AppUrl. Close and Continue both hide the
 * modal, first recording on the controller whether the application should go on.
 */
using DpackCollector.Controllers.Modals.QuitControllers;
using DpackCollector.Helper;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Modals.QuitViewModels;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Helper;
using static DotNetPLog.Strings;

namespace DpackCollector.Services.Modals.QuitServices
{
    public class ImminentCollectorExpirationService : BaseModalService
    {
        private ImminentCollectorExpirationController _controller;

        public ImminentCollectorExpirationService(ImminentCollectorExpirationController controller)
        {
            _controller = controller;
        }

        public ImminentCollectorExpirationViewModel GetViewModel()
        {
            var close = new RelayCommand((x) =>
            {
                CloseModal(false);
            });


            var cont = new RelayCommand((x) =>
            {
                CloseModal(true);
            });

            var viewModel = new ImminentCollectorExpirationViewModel()
            {
                Title = GetString(StringIndex.ImminentCollectorExpirationViewModel_ModalTitle),
                Message = string.Format(GetString(StringIndex.ImminentCollectorExpirationViewModel_Message), _targetManager.DllVersion, MetaFileHelper.AppUrl + "/collector/download"),
                CloseButtonText = GetString(StringIndex.GenericButtonText_Close),
                Close = close,
                Continue = cont,
                ContinueButtonText = GetString(StringIndex.GenericButtonText_Continue)
            };

            return viewModel;
        }

        /// <summary>
        /// Continue is set before HideModal, so the choice is already stored when the modal
        /// disappears.
        /// </summary>
        private void CloseModal(bool continueApplication)
        {
            _controller.Continue = continueApplication;
            _controller.HideModal();
        }
    }
}
