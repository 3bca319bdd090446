/*
 * Code-behind for a wizard page whose constructor only loads its XAML markup, adding nothing to
 * WizardPanelControl.
 */
using DpackCollector.Controls.Base;
using DpackCollector.Models.ViewModels.Collectors;
using System.Windows;
using System.Runtime.CompilerServices;

namespace DpackCollector.Controls.Windows.Collectors
{
    public partial class _FolderSelection : WizardPanelControl
    {
        public _FolderSelection()
        {
            InitializeComponent();

        }
        
    }
}
