using System.Windows;
using System.Windows.Input;

namespace DpackCollector.Controls.Modals.ConnectViaADModals
{
    /// <summary>
    /// Interaction logic for ADSearchResultsModal.xaml
    /// </summary>
    public partial class ADSearchResultsModal : Window
    {
        /// <summary>
        /// Left-button drags anywhere on the window move it.
        /// </summary>
        public ADSearchResultsModal()
        {
            InitializeComponent();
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
