/*
 * Merges the modal, connection-controller and connection-modal contracts and adds a settable
 * connection type.
 */
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Modals.Interfaces
{
    public interface IParentModalController : IModalController, IConnectionController, IConnectionControllerModal
    {
        ConnectionType Type { get; set; }
    }
}
