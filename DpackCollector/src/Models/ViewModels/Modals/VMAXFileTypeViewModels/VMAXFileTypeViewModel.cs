/*
 * Holds the texts and two commands of a choice between two file types. TTPSelected is nullable and
 * starts null, so an unmade choice can be told apart from false.
 */
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.VMAXFileTypeViewModels
{
    public class VMAXFileTypeViewModel
    {
        public string WarningMessage { get; set; }
        public string TTPLabel { get; set; }
        public string BTPLabel { get; set; }
        public string CancelButtonText { get; set; }
        public string ContinueButtonText { get; set; }


        public bool? TTPSelected { get; set; }

        public ICommand CancelButtonAction { get; set; }
        public ICommand ContinueButtonAction { get; set; }
    }
}
