/*
 * Connection-modal contract that also exposes settable status text and a progress value.
 */
namespace DpackCollector.Controllers.Modals.Interfaces
{
    public interface IConnectionService : IConnectionControllerModal
    {
        string Status { get; set; }
        int Progress { get; set; }
    }
}
