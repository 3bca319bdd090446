/*
 * Holds the title, body, ignore and quit button texts and their commands for the ignore-or-quit
 * prompt. None of the properties raise change notifications.
 */
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.QuitViewModels
{
    public class VerifyIgnoreOrQuitViewModel
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public string IgnoreButtonText { get; set; }
        public ICommand Ignore { get; set; }
        public string QuitButtonText { get; set; }
        public ICommand Quit { get; set; }
    }
}
