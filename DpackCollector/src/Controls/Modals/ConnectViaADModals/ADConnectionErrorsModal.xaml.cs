/*
 * Lets the user move this window by pressing the left mouse button anywhere on it and dragging;
 * the constructor builds the XAML content first and then hooks the mouse handler.
 */
using DotNetPLog;
using DpackCollector.Utility;
using DpackCollector.Utility.Enums;
using System.Windows;
using System.Windows.Input;
using DpackCollector.Helper;
using DpackCollector.Models.ViewModels;

namespace DpackCollector.Controls.Modals.ConnectViaADModals
{
    /// <summary>
    /// Interaction logic for ADConnectionErrorsModal.xaml
    /// </summary>
    public partial class ADConnectionErrorsModal : Window
    {
        public ADConnectionErrorsModal()
        {
            InitializeComponent();
            this.MouseDown += Window_MouseDown;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // DragMove throws InvalidOperationException unless the left button is down, so
                // other buttons are filtered out above.
                this.DragMove();
            }
        }

    }
}
