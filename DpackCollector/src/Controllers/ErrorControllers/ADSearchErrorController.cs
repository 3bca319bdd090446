/*
 * Shows an error dialog for a failed AD search, with the caller's title and body placed in a view
 * model from a service tied to this controller. Opening adds the window to AppRunner's window
 * stack, and closing removes it again.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.ErrorModals;
using DpackCollector.Services.Modals.ErrorServices;

namespace DpackCollector.Controllers.ErrorControllers
{
    public class ADSearchErrorController : BaseModalController<ADSearchErrorModal, ADSearchErrorService>
    {
        public ADSearchErrorController(string title, string body)
        {
            _service = new ADSearchErrorService(this);
            _modal = new ADSearchErrorModal()
            {
                DataContext = _service.GetViewModel(title, body)
            };
        }

        public override void OpenModal()
        {
            if (_modal == null)
            {
                return;
            }

            AppRunner.AddWindowToStack(_modal);
            // ShowDialog blocks, so OpenModal returns only after the window has been closed.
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
