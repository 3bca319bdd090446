/*
 * Plain data holder for an Active Directory search error dialog: a title, body text and one OK
 * command.
 */
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.ErrorViewModels
{
    public class ADSearchErrorViewModel
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public string OkButtonText { get; set; }

        public ICommand OK { get; set; }
        
    }
}
