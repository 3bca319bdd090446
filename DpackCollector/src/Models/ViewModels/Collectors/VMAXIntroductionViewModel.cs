/*
 * Supplies the fixed texts and two commands for an introduction screen; it raises no change
 * notification, so every value must be assigned before the view binds to it.
 */
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Collectors
{
    public class VMAXIntroductionViewModel
    {
        public string ParagraphOneText { get; set; }
        public string PerformanceText { get; set; }
        public string ConfigurationText { get; set; }
        public string HeaderText { get; set; }
        public string InstructionsParagraphText { get; set; }
        public string CancelButtonText { get; set; }
        public string NextButtonText { get; set; }
        public ICommand CancelButtonAction { get; set; }
        public ICommand NextButtonAction { get; set; }
    }
}
