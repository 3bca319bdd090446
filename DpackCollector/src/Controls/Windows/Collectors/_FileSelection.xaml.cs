/*
 * Wizard panel for file selection; its code-behind only loads the XAML markup.
 */
using DpackCollector.Controls.Base;
using System.Windows.Controls;

namespace DpackCollector.Controls.Windows.Collectors
{
    public partial class _FileSelection : WizardPanelControl
    {
        public _FileSelection()
        {
            this.InitializeComponent();
        }
    }
}
