/*
 * Borderless-style modal window that the user can move by pressing the left mouse button anywhere
 * on it and dragging.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DpackCollector.Controls.Modals.ConnectToRemoteServerModals
{
    /// <summary>
    /// Interaction logic for RemoteServerConnectionModal.xaml
    /// </summary>
    public partial class RemoteServerConnectionModal : Window
    {
        public RemoteServerConnectionModal()
        {
            InitializeComponent();
            // Hooked on the whole window, so a left press on any surface that does not handle the
            // event itself starts a drag.
            this.MouseDown += Window_MouseDown;
        }


        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is only valid while the left button is down, so other buttons are ignored.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                this.DragMove();
            }
        }
    }
}
