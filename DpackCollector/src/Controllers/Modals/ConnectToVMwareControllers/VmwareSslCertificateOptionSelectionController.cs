/*
 * Asks the user how to handle the SSL certificate of a named VMware target. The service builds the
 * view model from the target name. The blocking OpenModal overload reads the choice from that view
 * model's SelectedOption after the dialog closes. Both open paths add the window to AppRunner's
 * stack, and CloseModal removes it.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.ConnectToVMwareModals;
using DpackCollector.Models.ViewModels.Modals.ConnectToVMwareViewModels;
using DpackCollector.Services.Modals.ConnectToVMwareServices;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Modals.ConnectToVMwareControllers
{
    public class VmwareSslCertificateOptionSelectionController : BaseModalController<VMwareSslCertificateOptionSelectionModal, VmwareSslCertificateOptionSelectionService>
    {
        public VmwareSslCertificateOptionSelectionController(string targetName)
        {
            _service = new VmwareSslCertificateOptionSelectionService(this);
            _modal = new VMwareSslCertificateOptionSelectionModal()
            {
                DataContext = _service.GetViewModel(targetName)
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

        public void OpenModal(out VmwareSslCertificateOption option) 
        {
            if (_modal == null)
            {
                // With no modal there is nothing to ask, so the caller receives NONE.
                option = VmwareSslCertificateOption.NONE;
                return;
            }

            AppRunner.AddWindowToStack(_modal);
            _modal.ShowDialog();
            // This is read after ShowDialog returns, so it holds whatever SelectedOption was when
            // the window closed.
            option = ((VmwareSslCertificateOptionSelectionViewModel)_modal.DataContext).SelectedOption;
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
