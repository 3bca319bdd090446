/*
 * Code-behind for a modal window: the constructor loads the markup and hooks MouseDown, so holding
 * the left button on the window moves it.
 */
using System.Windows;
using System.Windows.Input;

namespace DpackCollector.Controls.Modals.ConnectViaConfigModals
{
    public partial class TargetFromConfigConnectionModal
    {
        public TargetFromConfigConnectionModal()
        {
            InitializeComponent();

            this.MouseDown += Window_MouseDown;
        }


        #region Event Handlers

        public void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a left-button press starts the drag; DragMove expects that button to be down.
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }

        #endregion
    }
}
