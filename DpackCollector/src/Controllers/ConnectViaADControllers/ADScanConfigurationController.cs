/*
 * Owns the Active Directory scan configuration modal. Its service is created with the
 * select-servers step controller so it can hand results back. Opening and closing add the modal to
 * AppRunner's window stack or remove it from there, and both do nothing when the modal is null.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controls.Modals.ConnectViaADModals;
using DpackCollector.Services.Modals.ConnectViaADServices;

namespace DpackCollector.Controllers.ConnectViaADControllers
{
    public class ADScanConfigurationController : BaseModalController<ADScanConfigurationModal, ADScanConfigurationService>
    {
        public ADScanConfigurationController(SelectServersStepController parentController)
        {
            _service = new ADScanConfigurationService(this, parentController);

            _modal = new ADScanConfigurationModal()
            {
                DataContext = _service.GetViewModel()
            };
        }

        public override void OpenModal()
        {
            if(_modal == null)
            {
                return;
            }

            AppRunner.AddWindowToStack(_modal);

            _modal.Show();
        }

        public override void CloseModal()
        {
            if(_modal == null)
            {
                return;
            }

            AppRunner.RemoveWindowFromStack(_modal);

            // Hide is used rather than Close. A hidden WPF window can be shown again, while a
            // closed one cannot.
            _modal.Hide();
        }
    }
}
