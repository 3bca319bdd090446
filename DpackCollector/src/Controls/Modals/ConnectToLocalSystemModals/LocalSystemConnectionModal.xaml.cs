/*
 * Code-behind for a modal window that loads its markup and lets the user move the window by
 * pressing the left mouse button anywhere on it.
 */
using System.Windows;
using System.Windows.Input;

namespace DpackCollector.Controls.Modals.ConnectToLocalSystemModals
{
    public partial class LocalSystemConnectionModal
    {
        public LocalSystemConnectionModal()
        {
            InitializeComponent();

            this.MouseDown += Window_MouseDown;
        }


        #region Event Handlers

        public void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held down, so other buttons are ignored.
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }

        #endregion
    }
}
