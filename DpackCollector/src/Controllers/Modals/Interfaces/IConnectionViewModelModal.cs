/*
 * Bindable state for a connection modal: connecting text, status text and a progress value.
 */
namespace DpackCollector.Controllers.Modals.Interfaces
{
    public interface IConnectionViewModelModal
    {
        string ConnectingText { get; set; }
        string Status { get; set; }
        int Progress { get; set; }
    }
}
