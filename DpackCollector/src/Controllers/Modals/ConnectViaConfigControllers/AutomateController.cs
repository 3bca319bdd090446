/*
 * Loading modal tagged ConnectionType.AUTOMATE. The constructor creates the service, then the
 * window bound to its view model, and NextConnection is passed straight to the service.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controls.Modals.GenericLoadingModal;
using DpackCollector.Services.Windows;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Modals.ConnectViaConfigControllers
{
    public class AutomateController : ConnectionControllerBaseTemp<GenericLoadingModal, AutomateService>
    {
        public AutomateController() : base(ConnectionType.AUTOMATE)
        {
            _service = new AutomateService(this);

            _modal = new GenericLoadingModal();

            _modal.DataContext = _service.GetViewModel();
        }

        public void NextConnection()
        {
            _service.NextConnection();
        }
    }
}
