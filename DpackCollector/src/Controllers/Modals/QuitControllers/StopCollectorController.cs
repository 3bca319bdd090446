/*
 * Asks whether to stop the collector. The service builds the dialog's view model from the given
 * exit code. ShowWarning opens the blocking dialog and returns StopCollector, which becomes true
 * only if something sets it while the dialog is open. Opening and closing keep AppRunner's window
 * stack in step with the window.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.QuitModals;
using DpackCollector.Services.Modals.QuitServices;
using DpackCollector.Utility;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Modals.QuitControllers
{
    public class StopCollectorController : BaseModalController<StopCollectorModal, StopCollectorService>
    {
        public StopCollectorController(ExitCodes code) 
        {
            _service = new StopCollectorService(this);
            _modal = new StopCollectorModal()
            {
                DataContext = _service.GetViewModel(code)
            };
        }

        /// <summary>
        /// This is read by ShowWarning after the dialog closes. It stays false unless set during
        /// the dialog, and it keeps its value if the controller is reused.
        /// </summary>
        public bool StopCollector { get; set; }

        public bool ShowWarning()
        {
            OpenModal();
            // With no modal, OpenModal returns at once, so the current value of StopCollector is
            // returned without asking.
            return StopCollector;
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
