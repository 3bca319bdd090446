/*
 * Shows a blocking please-wait modal. Its service, unlike the services in the other controllers,
 * is created without a reference to this controller. The caller of OpenModal stays blocked in
 * ShowDialog until CloseModal runs or the window is closed. Both calls do nothing when there is no
 * modal.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.QuitModals;
using DpackCollector.Services.Modals.QuitServices;

namespace DpackCollector.Controllers.Modals.QuitControllers
{
    public class PleaseWaitControlller : BaseModalController<PleaseWaitModal, PleaseWaitService>
    {
        public PleaseWaitControlller()
        {
            _service = new PleaseWaitService();
            _modal = new PleaseWaitModal()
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
            // The window is put on AppRunner's stack before ShowDialog, because ShowDialog does
            // not return until the window closes.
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
