/*
 * Code-behind for the AD search error window. Pressing the left mouse button anywhere on it calls
 * DragMove, so the window can be moved by dragging.
 */
using System.Windows;
using System.Windows.Input;

namespace DpackCollector.Controls.Modals.ErrorModals
{
    public partial class ADSearchErrorModal : Window
    {
        public ADSearchErrorModal()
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
