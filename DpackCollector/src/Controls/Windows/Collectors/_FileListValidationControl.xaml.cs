/*
 * Wizard panel whose code-behind only loads its XAML content through InitializeComponent, adding
 * no logic to WizardPanelControl.
 */
using DpackCollector.Controls.Base;
using System.Windows.Controls;
using System.Windows;
using DpackCollector.Models.ViewModels.Collectors;

namespace DpackCollector.Controls.Windows.Collectors {
    /// <summary>
    /// Interaction logic for _FileListValidationControl.xaml
    /// </summary>
    public partial class _FileListValidationControl : WizardPanelControl {
        public _FileListValidationControl() {
            InitializeComponent();
        }
    }
}
