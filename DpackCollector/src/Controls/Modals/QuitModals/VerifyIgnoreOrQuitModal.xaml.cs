using System.Windows;
using System.Windows.Input;

namespace DpackCollector.Controls.Modals.QuitModals
{
    public partial class VerifyIgnoreOrQuitModal
    {
        public VerifyIgnoreOrQuitModal()
        {
            InitializeComponent();

            // Lets the whole window be dragged, since it has no standard title bar.
            this.MouseDown += Window_MouseDown;
        }


        #region Event Handlers

        /// <summary>
        /// Move the window while it is dragged with the left mouse button
        /// </summary>
        public void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        #endregion
    }
}
