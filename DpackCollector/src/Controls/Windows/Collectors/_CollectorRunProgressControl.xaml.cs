/*
 * Wizard panel for collector run progress whose content is defined entirely in its XAML.
 */
using System.Windows.Controls;
using DpackCollector.Controls.Base;

namespace DpackCollector.Controls.Windows.Collectors
{
    public partial class _CollectorRunProgressControl : WizardPanelControl
    {
        public _CollectorRunProgressControl()
        {
            InitializeComponent();
        }
    }
}
