/*
 * Same three settable members as IConnectionViewModelModal, declared as a separate interface.
 */
namespace DpackCollector.Controllers.Modals.Interfaces
{
    public interface IModalViewModel
    {
        string ConnectingText { get; set; }
        string Status { get; set; }
        int Progress { get; set; }
    }
}
