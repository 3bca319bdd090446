/*
 * Main-menu tab UserControl; the constructor only loads its XAML content and adds no handlers.
 */
using System.Windows.Controls;
using System.Windows;

namespace DpackCollector.Controls.Windows.MainMenu.Tabs {
    /// <summary>
    /// Interaction logic for _ServerAndVirtTab.xaml
    /// </summary>
    public partial class _ServerAndVirtTab : UserControl {
        public _ServerAndVirtTab() {
            InitializeComponent();
        }
    }
}
