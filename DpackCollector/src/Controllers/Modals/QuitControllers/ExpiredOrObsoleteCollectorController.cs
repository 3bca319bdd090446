/*
 * Shows a blocking modal for an expired or obsolete collector, with its view model supplied by a
 * service tied to this controller. The window is added to AppRunner's window stack when it opens
 * and removed when it closes.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.QuitModals;
using DpackCollector.Services.Modals.QuitServices;

namespace DpackCollector.Controllers.Modals.QuitControllers
{
    public class ExpiredOrObsoleteCollectorController : BaseModalController<ExpiredOrObsoleteCollectorModal, ExpiredOrObsoleteCollectorService>
    {
        public ExpiredOrObsoleteCollectorController()
        {
            _service = new ExpiredOrObsoleteCollectorService(this);
            _modal = new ExpiredOrObsoleteCollectorModal() 
            { 
                DataContext = _service.GetViewModel() 
            };
        }

        public override void OpenModal()
        {
            if (_modal != null)
                AppRunner.AddWindowToStack(_modal);
            // ShowDialog blocks the caller until the window is closed.
            _modal.ShowDialog();
        }

        public override void CloseModal()
        {
            if (_modal != null)
                AppRunner.RemoveWindowFromStack(_modal);
            // Removing the window from the stack first keeps AppRunner's stack from referring to a
            // window that has already closed.
            _modal.Close();
        }
    }
}
