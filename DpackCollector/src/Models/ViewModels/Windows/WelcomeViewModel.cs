/*
 * Plain data holder for the welcome window's texts, logo, language map and commands, which
 * WelcomeService fills in; it raises no change notices, so values set after binding do not reach
 * the view.
 */
namespace DpackCollector.Models.ViewModels.Windows
{
    using System.Collections.Generic;
    using System.Windows.Input;
    using System.Windows.Media;

    public class WelcomeViewModel
    {
        public string WindowTitle { get; set; }
        public string ApplicationTitle { get; set; }
        public string VersionText { get; set; }
        public string PoweredByText { get; set; }
        public string GetStartedButtonText { get; set; }
        public string SelectedLanguage { get; set; }
        public ImageSource Logo { get; set; }

        public Dictionary<string, string> Languages { get; set; }
        public ICommand SetLanguage { get; set; }
        public ICommand GetStarted { get; set; }
    }
}
