/*
 * Code-behind for the expired or obsolete collector window. A left-button press drags the window.
 * Its drag handler is public, so other code can call it too.
 */
using System.Windows;
using System.Windows.Input;

namespace DpackCollector.Controls.Modals.QuitModals
{
    public partial class ExpiredOrObsoleteCollectorModal : Window
    {
        public ExpiredOrObsoleteCollectorModal()
        {
            InitializeComponent();
            MouseDown += Window_MouseDown;
        }

        public void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }
    }
}
