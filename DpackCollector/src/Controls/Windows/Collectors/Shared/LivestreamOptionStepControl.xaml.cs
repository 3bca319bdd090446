/*
 * Code-behind for the livestream option wizard step; it only loads its XAML content and adds
 * nothing to WizardPanelControl.
 */
using DpackCollector.Controls.Base;
using System.Windows;

namespace DpackCollector.Controls.Windows.Collectors.Shared
{
    /// <summary>
    /// Interaction logic for LivestreamOptionStepControl.xaml
    /// </summary>
    public partial class LivestreamOptionStepControl : WizardPanelControl
    {
        public LivestreamOptionStepControl()
        {
            InitializeComponent();            
        }
    }
}
