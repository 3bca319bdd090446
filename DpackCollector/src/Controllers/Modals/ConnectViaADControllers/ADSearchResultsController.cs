/*
 * Owns the AD search-results modal. Its service gets the select-servers step controller, and its
 * view model is built from the scan results. Opening and closing add the modal to AppRunner's
 * window stack or remove it from there, and both do nothing when the modal is null.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controls.Modals.ConnectViaADModals;
using DpackCollector.Services.Modals.ConnectViaADServices;

namespace DpackCollector.Controllers.Modals.ConnectViaADControllers
{
    public class ADSearchResultsController : BaseModalController<ADSearchResultsModal, ADSearchResultsService>
    {
        public ADSearchResultsController(SelectServersStepController parentController, DotNetPLog.ActiveDirectoryScanResults scanResults)
        {
            _service = new ADSearchResultsService(this, parentController);

            _modal = new ADSearchResultsModal()
            {
                DataContext = _service.GetViewModel(scanResults)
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

            // Close is used rather than Hide, so this window cannot be shown again. The
            // select-servers step builds a new controller each time it displays results.
            _modal.Close();
        }
    }
}
