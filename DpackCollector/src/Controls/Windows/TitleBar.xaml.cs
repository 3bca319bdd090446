/*
 * A user control whose only code loads its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace DpackCollector.Controls.Windows
{
    public partial class TitleBar : UserControl
    {
        public TitleBar()
        {
            InitializeComponent();
        }
    }
}
