/*
 * Wizard panel placed among the main-menu tabs whose code-behind only loads its XAML content,
 * adding nothing to WizardPanelControl.
 */
using System.Windows.Controls;
using System.Windows;
using DpackCollector.Controls.Base;

namespace DpackCollector.Controls.Windows.MainMenu.Tabs {
    /// <summary>
    /// Interaction logic for _UploadSelectSiokitControl.xaml
    /// </summary>
    public partial class _UploadSelectSiokitControl : WizardPanelControl {
        public _UploadSelectSiokitControl() {
            InitializeComponent();
        }
    }
}
