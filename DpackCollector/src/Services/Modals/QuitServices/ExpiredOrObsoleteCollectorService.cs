/*
 * Builds the view model for a notice dialog from localized title, message and close-button
 * strings, plus one command that asks the controller given at construction to close the dialog.
 */
using DpackCollector.Controllers.Modals.QuitControllers;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Modals.QuitViewModels;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Helper;
using static DotNetPLog.Strings;

namespace DpackCollector.Services.Modals.QuitServices
{
    /// <summary>
    /// Tells the user the collector is too old to use; the only action closes the dialog.
    /// </summary>
    public class ExpiredOrObsoleteCollectorService : BaseModalService
    {
        private ExpiredOrObsoleteCollectorController _modalController;

        /// <summary>
        /// The close command calls back into this controller, so it has to be the one that shows
        /// the dialog.
        /// </summary>
        public ExpiredOrObsoleteCollectorService(ExpiredOrObsoleteCollectorController modalController)
        {
            _modalController = modalController;
        }

        public ExpiredOrObsoleteCollectorViewModel GetViewModel()
        {
            // No choice is recorded, the dialog only closes.
            var close = new RelayCommand((x) =>
            {
                _modalController.CloseModal();
            });

            var viewModel = new ExpiredOrObsoleteCollectorViewModel()
            {
                Title = GetString(StringIndex.ExpiredOrObsoleteCollectorViewModel_Title),
                Message = GetString(StringIndex.ExpiredOrObsoleteCollectorViewModel_Message),
                CloseButtonText = GetString(StringIndex.GenericButtonText_Close),
                Close = close,
            };

            // Each call returns a new view model with its own command, and nothing is cached on
            // the service.
            return viewModel;
        }
    }
}
