using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Collectors
{
    /// <summary>
    /// Nothing here notifies, so these texts and commands must be set before the view binds.
    /// </summary>
    public class ProjectNameViewModel
    {
        public string HeaderText { get; set; }
        public string HintText { get; set; }
        public string BackButtonText { get; set; }
        public string NextButtonText { get; set; }
        public ICommand BackButtonAction { get; set; }
        public ICommand NextButtonAction { get; set; }
    }
}
