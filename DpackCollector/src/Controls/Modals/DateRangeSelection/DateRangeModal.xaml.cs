/*
 * Code-behind for the date range dialog; it only lets the user drag the window by pressing the
 * left mouse button anywhere on it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DpackCollector.Controls.Modals.DateRangeSelection
{
    /// <summary>
    /// Interaction logic for DateRangeModal.xaml
    /// </summary>
    public partial class DateRangeModal : Window
    {
        public DateRangeModal()
        {
            InitializeComponent();
            this.MouseDown += Window_MouseDown;
        }

        /// <summary>
        /// Other buttons are ignored because DragMove requires the left button to be down.
        /// </summary>
        public void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }
    }
}
