/*
 * Adds a settable connection type to the core connection-modal contract.
 */
using DpackCollector.Utility.Enums;
using DotNetPLog;

namespace DpackCollector.Controllers.Modals.Interfaces
{
    public interface IConnectionControllerModalTemp : IConnectionControllerModal
    {
        ConnectionType Type { get; set; }
    }
}
