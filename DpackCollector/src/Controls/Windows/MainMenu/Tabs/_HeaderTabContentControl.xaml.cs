/*
 * Main-menu tab content UserControl; the constructor only calls InitializeComponent to build its
 * XAML layout, with no other logic.
 */
using System.Windows.Controls;
using System.Windows;
using DpackCollector.Properties;

namespace DpackCollector.Controls.Windows.MainMenu.Tabs {
    /// <summary>
    /// Interaction logic for _HeaderTabContentControl.xaml
    /// </summary>
    public partial class _HeaderTabContentControl : UserControl {
        public _HeaderTabContentControl() {
            InitializeComponent();
        }
    }
}
