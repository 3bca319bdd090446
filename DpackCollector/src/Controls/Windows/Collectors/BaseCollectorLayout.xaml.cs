/*
 * Shared layout control for collector windows, offering the same link-text helper as the wizard
 * panel base.
 */
using DpackCollector.Utility;
using System.Windows.Controls;

namespace DpackCollector.Controls.Windows.Collectors
{
    /// <summary>
    /// Interaction logic for BaseCollectorLayout.xaml
    /// </summary>
    public partial class BaseCollectorLayout : UserControl
    {
        public BaseCollectorLayout()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Empties the block before adding links; with null or empty text the visibility is left as
        /// it was, so a block hidden earlier stays hidden.
        /// </summary>
        public void AddHyperlinkText(ref TextBlock control, string text)
        {
            control.Text = "";

            if (!string.IsNullOrEmpty(text))
            {
                control.Visibility = System.Windows.Visibility.Visible;
                control.AddTextWithLinks(text);
            }
        }
    }
}
