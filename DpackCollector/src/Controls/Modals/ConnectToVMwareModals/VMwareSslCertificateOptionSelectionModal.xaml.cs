/*
 * Code-behind for the SSL certificate option window. MouseDown is wired to DragMove, so pressing
 * the left mouse button anywhere on the window drags it.
 */
using System.Windows;
using System.Windows.Input;

namespace DpackCollector.Controls.Modals.ConnectToVMwareModals
{
    public partial class VMwareSslCertificateOptionSelectionModal : Window
    {
        public VMwareSslCertificateOptionSelectionModal()
        {
            InitializeComponent();
            MouseDown += Window_MouseDown;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }
    }
}
