/*
 * Code-behind for the identity confirmation wizard step; it only initializes its XAML-defined
 * component.
 */
using DpackCollector.Controls.Base;
using DpackCollector.Models.ViewModels.DiscoveryPhaseSteps;
using System.Windows;

namespace DpackCollector.Controls.Windows.Introduction
{
    public partial class _ConfirmIdentityStepControl : WizardPanelControl
    {
        public _ConfirmIdentityStepControl()
        {
            InitializeComponent();
        }
    }
}
