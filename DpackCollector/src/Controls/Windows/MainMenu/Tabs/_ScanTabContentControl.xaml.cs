/*
 * Main-menu tab UserControl whose code-behind only builds its XAML-defined content in the
 * constructor.
 */
using System.Windows.Controls;

namespace DpackCollector.Controls.Windows.MainMenu.Tabs {
    /// <summary>
    /// Interaction logic for _ScanTabContentControl.xaml
    /// </summary>
    public partial class _ScanTabContentControl : UserControl {
        public _ScanTabContentControl() {
            InitializeComponent();
        }
    }
}
