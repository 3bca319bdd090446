/*
 * Asks the user to quit or continue. The service also holds the SelectServersStepController passed
 * in. ShowModal opens the blocking dialog and then hands back _intent, which CloseModal(intent)
 * records. Closing by any other path leaves the earlier or default value. The window is added to
 * AppRunner's stack on open and removed on close.
 */
using DotNetPLog;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.QuitModals;
using DpackCollector.Services.Modals.QuitServices;

namespace DpackCollector.Controllers.Modals.QuitControllers
{
    public class VerifyIgnoreOrQuitController : BaseModalController<VerifyIgnoreOrQuitModal, VerifyIgnoreOrQuitService>
    {
        /// <summary>
        /// Holds the quit/continue answer that ShowModal returns once the dialog has closed.
        /// </summary>
        private MessageBoxPromptResultQuitContinue _intent;

        public VerifyIgnoreOrQuitController(SelectServersStepController selectServersStepController)
        {
            _service = new VerifyIgnoreOrQuitService(this, selectServersStepController);
            _modal = new VerifyIgnoreOrQuitModal()
            {
                DataContext = _service.GetViewModel()
            };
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

        public void ShowModal(out MessageBoxPromptResultQuitContinue intent)
        {
            OpenModal();
            // OpenModal blocks in ShowDialog, so this is read only after the window has closed.
            intent = _intent;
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

        public void CloseModal(MessageBoxPromptResultQuitContinue intent)
        {
            CloseModal();
            // This is the value ShowModal passes back to its caller.
            _intent = intent;
        }
    }
}
