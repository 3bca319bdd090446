/*
 * Wizard page code-behind with no logic of its own: the constructor loads the XAML, and everything
 * else comes from WizardPanelControl and the markup.
 */
using System.Windows;
using System.Windows.Controls;
using DpackCollector.Controls.Base;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Models.ViewModels.Entities;

namespace DpackCollector.Controls.Windows.Collectors
{
    public partial class _WarningControl : WizardPanelControl
    {
        public _WarningControl()
        {
            InitializeComponent();
        }
    }
}
