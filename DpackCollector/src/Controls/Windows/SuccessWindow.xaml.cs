/*
 * Code-behind for a window that shows the success message from its view model and opens clicked
 * links in the browser.
 */
using System.Windows.Navigation;
using DpackCollector.Controls.Base;
using DpackCollector.Models.ViewModels;
using DpackCollector.Utility;

namespace DpackCollector.Controls.Windows
{
    public partial class SuccessWindow
    {
        public SuccessWindow()
        {
            InitializeComponent();
        }


        public void SetMessage()
        {
            // Call this only after DataContext is set to a SuccessWindowViewModel, or the cast
            // throws.
            SuccessWindowViewModel vm = (SuccessWindowViewModel) DataContext;

            txBlSuccessMsg.AddTextWithLinks(vm.Message);
        }


        private void Link_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Launcher.LaunchBrowser(e.Uri.AbsoluteUri);
            // Marks the navigation as handled once the browser has been launched.
            e.Handled = true;
        }
    }
}
