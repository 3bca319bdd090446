using System.Windows.Controls;

namespace DpackCollector.Controls.Windows.MainMenu.Tabs {
    /// <summary>
    /// Interaction logic for _StorageTabControl.xaml
    /// </summary>
    public partial class _StorageTabControl : UserControl {
        /// <summary>
        /// Static tab whose content and bindings live in its XAML.
        /// </summary>
        public _StorageTabControl() {
            InitializeComponent();
        }
    }
}
