/*
 * Caption buttons in a user control: minimize and maximize act on whichever window hosts the
 * control, while close ends the whole application with the APP_CLOSED exit code.
 */
using System.Windows;
using System.Windows.Controls;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controls.Windows
{
    public partial class MenuBar : UserControl
    {
        public MenuBar()
        {
            InitializeComponent();
        }


        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            // GetWindow returns null when the control has no hosting window; the click then does
            // nothing.
            Window window = Window.GetWindow(this);

            if (window != null) window.WindowState = WindowState.Minimized;
        }


        private void btnMaximize_Click(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);

            // Maximize works as a toggle, returning a maximized window to Normal.
            if (window != null)
                window.WindowState = window.WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }


        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            AppRunner.ShutdownApplication(ExitCodes.APP_CLOSED);
        }
    }
}
