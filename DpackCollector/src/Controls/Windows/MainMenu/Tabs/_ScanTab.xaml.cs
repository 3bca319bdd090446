namespace DpackCollector.Controls.Windows.MainMenu.Tabs
{
    /// <summary>
    /// Interaction logic for _ScanTab.xaml
    /// </summary>
    public partial class _ScanTab : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The layout is defined in the XAML; this only loads it.
        /// </summary>
        public _ScanTab()
        {
            this.InitializeComponent();
        }
    }
}
