/*
 * Wizard panel for the project name step; its code-behind only loads the XAML and, like every
 * wizard panel, starts collapsed.
 */
using DpackCollector.Controls.Base;
using System.Windows.Controls;

namespace DpackCollector.Controls.Windows.Collectors
{
    /// <summary>
    /// Interaction logic for _ProjectNameControl.xaml
    /// </summary>
    public partial class _ProjectNameControl : WizardPanelControl
    {
        public _ProjectNameControl()
        {
            InitializeComponent();
        }    
    }
}
