/*
 * Modal controller contract covering visibility and retry, plus AddHyperlinkText, which receives
 * the target TextBlock by reference along with the text.
 */
using System.Windows;
using System.Windows.Controls;

namespace DpackCollector.Controllers.Modals.Interfaces
{
    public interface IModalController
    {
        void OpenModal();

        void ShowDialogModal();

        void CloseModal();

        void HideModal();

        void RetryConnection();

        void AddHyperlinkText(ref TextBlock control, string text);
    }
}
