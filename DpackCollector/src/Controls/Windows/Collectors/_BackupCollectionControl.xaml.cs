/*
 * Wizard panel for the backup collection step; its code-behind only loads the XAML, so its
 * behavior lives in the markup.
 */
using System.Windows;
using System.Windows.Controls;
using DpackCollector.Controls.Base;
using DpackCollector.Models.ViewModels.Collectors;

namespace DpackCollector.Controls.Windows.Collectors
{
    /// <summary>
    /// Interaction logic for _BackupCollectionControl.xaml
    /// </summary>
    public partial class _BackupCollectionControl : WizardPanelControl
    {
        public _BackupCollectionControl()
        {
            InitializeComponent();
        }    
    }
}
