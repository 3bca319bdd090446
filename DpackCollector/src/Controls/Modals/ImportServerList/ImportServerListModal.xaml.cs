/*
 * Code-behind for the import server list window. A left-button press anywhere on the window calls
 * DragMove, so the user can drag it around.
 */
using System.Windows;
using System.Windows.Input;

namespace DpackCollector.Controls.Modals.ImportServerList
{
    public partial class ImportServerListModal : Window
    {
        public ImportServerListModal()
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
