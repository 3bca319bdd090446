using System.Windows;
using System.Windows.Input;

namespace DpackCollector.Controls.Modals.ConnectViaADModals
{
    /// <summary>
    /// Interaction logic for ADScanConfigurationModal.xaml
    /// </summary>
    public partial class ADScanConfigurationModal : Window
    {
        /// <summary>
        /// Left-button drags anywhere on the window move it.
        /// </summary>
        public ADScanConfigurationModal()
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
