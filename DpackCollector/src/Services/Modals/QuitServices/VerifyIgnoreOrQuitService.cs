/*
 * Builds the ignore-or-quit dialog's view model with localized title, body and button texts, and
 * wires its two commands to close the dialog through the controller with a result value. The quit
 * button passes QUIT and the ignore button passes CONTINUE_WITH_IGNORE, so the controller's
 * CloseModal is where the user's choice ends up.
 */
using DotNetPLog;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controllers.Modals.QuitControllers;
using DpackCollector.Helper;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Modals.QuitViewModels;
using DpackCollector.Services.Modals.Base;
using static DotNetPLog.Strings;

namespace DpackCollector.Services.Modals.QuitServices
{
    /// <summary>
    /// Shown after a cluster node check issue; the user either ignores it and continues or quits,
    /// and the choice goes back through CloseModal.
    /// </summary>
    public class VerifyIgnoreOrQuitService : BaseModalService
    {
        private VerifyIgnoreOrQuitController _controller;
        private SelectServersStepController _selectServersStepController;

        public VerifyIgnoreOrQuitService(VerifyIgnoreOrQuitController controller, SelectServersStepController selectServersStepController)
        {
            _controller = controller;
            _selectServersStepController = selectServersStepController;
        }

        public VerifyIgnoreOrQuitViewModel GetViewModel()
        {
            var model = new VerifyIgnoreOrQuitViewModel()
            {
                Title = GetString(StringIndex.VerifyIgnoreOrQuitViewModel_Title),

                Body = GetString(StringIndex.VerifyIgnoreOrQuitViewModel_Body),
                IgnoreButtonText = GetString(StringIndex.VerifyIgnoreOrQuitViewModel_IgnoreButtonText),
                QuitButtonText = GetString(StringIndex.GenericButtonText_Quit),
            };

            // Ignore goes through a private helper while Quit closes inline; both end in the same
            // CloseModal call and differ only in the result value.
            model.Ignore = new RelayCommand((x) =>
            {
                Ignore();
            });

            model.Quit = new RelayCommand((x) =>
            {
                _controller.CloseModal(MessageBoxPromptResultQuitContinue.QUIT);
            });

            return model;
        }

        /// <summary>
        /// Only the result value is passed to the controller; no other state changes here.
        /// </summary>
        private void Ignore()
        {
            _controller.CloseModal(MessageBoxPromptResultQuitContinue.CONTINUE_WITH_IGNORE);
        }
    }
}
