/*
 * Wizard panel for the success step; all its content comes from its XAML.
 */
using System.Windows.Controls;

using DpackCollector.Controls.Base;

namespace DpackCollector.Controls.Windows.Collectors
{
    public partial class _SuccessControl : WizardPanelControl
    {
        public _SuccessControl()
        {
            this.InitializeComponent();
        }
    }
}
