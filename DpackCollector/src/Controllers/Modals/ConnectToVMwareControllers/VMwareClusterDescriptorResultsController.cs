/*
 * Presents an array of VMware cluster descriptors in a modal, with the view model built by the
 * service from those descriptors. The modal opens in two ways: OpenModal without arguments returns
 * at once, and the overload with an out parameter blocks and reports an OK/Cancel intent. That
 * intent travels through _intent, which CloseModal(intent) writes and the blocking OpenModal reads
 * after ShowDialog returns.
 */
using DotNetPLog;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.ConnectToVMwareModals;
using DpackCollector.Services.Modals.ConnectToVMwareServices;

namespace DpackCollector.Controllers.Modals.ConnectToVMwareControllers
{
    public class VMwareClusterDescriptorResultsController : BaseModalController<VMwareClusterDescriptorResultsModal, VmwareClusterDescriptorsResultsService>
    {
        /// <summary>
        /// Holds the OK/Cancel choice from CloseModal(intent) until the blocking OpenModal returns.
        /// If the window closes any other way, the field keeps its earlier or default value.
        /// </summary>
        private MessageBoxPromptResultOkCancel _intent;

        public VMwareClusterDescriptorResultsController(SelectServersStepController stepController, VmwareClusterDescriptor[] clusters)
        {
            _service = new VmwareClusterDescriptorsResultsService(this, stepController);
            _modal = new VMwareClusterDescriptorResultsModal()
            {
                DataContext = _service.GetViewModel(clusters)
            };
        }

        public override void OpenModal()
        {
            if (_modal == null)
            {
                return;
            }

            AppRunner.AddWindowToStack(_modal);
            // Show does not block, so this overload gives its caller no result.
            _modal.Show();
        }

        public void OpenModal(out MessageBoxPromptResultOkCancel intent)
        {
            AppRunner.AddWindowToStack(_modal);
            _modal.ShowDialog();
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

        public void CloseModal(MessageBoxPromptResultOkCancel intent) 
        {
            // The intent is stored before Close. The blocking OpenModal returns only once the
            // window has closed, so it reads this value.
            _intent = intent;
            _modal.Close();
            AppRunner.RemoveWindowFromStack(_modal);
        }
    }
}
