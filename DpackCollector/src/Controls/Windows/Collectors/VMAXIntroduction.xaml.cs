/*
 * Code-behind for a wizard page whose constructor only loads its XAML markup, adding nothing to
 * WizardPanelControl.
 */
using System.Windows;
using System.Windows.Controls;
using DpackCollector.Controls.Base;

namespace DpackCollector.Controls.Windows.Collectors
{
    
    public partial class _VMAXIntroduction : WizardPanelControl
    {
        public _VMAXIntroduction()
        {
            InitializeComponent();
        }
    }
}
