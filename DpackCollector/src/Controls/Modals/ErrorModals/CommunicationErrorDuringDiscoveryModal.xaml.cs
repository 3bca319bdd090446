/*
 * Code-behind for the discovery communication error window. Its MouseDown handler starts DragMove
 * on a left-button press, so the window can be dragged from any point on it.
 */
using System.Windows;
using System.Windows.Input;

namespace DpackCollector.Controls.Modals.ErrorModals
{
    public partial class CommunicationErrorDuringDiscoveryModal : Window
    {
        public CommunicationErrorDuringDiscoveryModal()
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
