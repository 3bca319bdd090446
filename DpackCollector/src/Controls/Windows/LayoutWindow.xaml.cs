/*
 * Lets the user drag the window by pressing the left mouse button anywhere on it, calling DragMove
 * from a MouseDown handler attached in the constructor.
 */
using System.Windows;
using System.Windows.Input;

namespace DpackCollector.Controls.Windows
{
    public partial class LayoutWindow : Window
    {
        public LayoutWindow()
        {
            this.InitializeComponent();

            this.MouseDown += Window_MouseDown;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }
    }
}
