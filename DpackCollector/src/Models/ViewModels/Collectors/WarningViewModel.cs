using System.Runtime.CompilerServices;

namespace DpackCollector.Models.ViewModels.Collectors
{
    /// <summary>
    /// This class has no change notification, so the view reads these texts and commands only once,
    /// when it binds.
    /// </summary>
    public class WarningViewModel
    {
        public string WarningIconText { get; set; }
        public string ParagraphOne { get; set; }
        public string ParagraphTwo { get; set; }
        public string ContinueText { get; set; }
        public string CancelText { get; set; }        
        public string BackText { get; set; }
        
        public System.Windows.Input.ICommand ContinueAction { get; set; }
        public System.Windows.Input.ICommand CancelAction { get; set; }       
        public System.Windows.Input.ICommand BackAction { get; set; }
    }
}
