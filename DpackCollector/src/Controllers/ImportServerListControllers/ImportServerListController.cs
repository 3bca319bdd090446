/*
 * Creates the modal for importing a server list and tells the base class which connection type it
 * handles. The service gets this controller and the SelectServersStepController passed in, and it
 * builds the view model the modal is bound to.
 */
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.ImportServerList;
using DpackCollector.Services.Modals.ImportServerListServices;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.ImportServerListControllers
{
    public sealed class ImportServerListController : ConnectionControllerBaseTemp<ImportServerListModal, ImportServerListService>
    {
        public ImportServerListController(SelectServersStepController parentController) : base(ConnectionType.IMPORT_SERVER_LIST)
        {
            _service = new ImportServerListService(this, parentController);
            _modal = new ImportServerListModal();
            _modal.DataContext = _service.GetViewModel();
        }
    }
}
