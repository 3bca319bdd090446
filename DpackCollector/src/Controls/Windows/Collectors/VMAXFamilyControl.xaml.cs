/*
 * Wizard page code-behind whose constructor just loads the XAML markup, with no other logic.
 */
using DpackCollector.Controls.Base;
using System.Windows.Controls;

namespace DpackCollector.Controls.Windows.Collectors
{
    public partial class _VMAXFamilyControl : WizardPanelControl
    {
        public _VMAXFamilyControl()
        {
            InitializeComponent();

        }

    }
}
