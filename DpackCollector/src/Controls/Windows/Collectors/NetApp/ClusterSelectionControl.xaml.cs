/*
 * Wizard page code-behind that pushes the password into the view model: each PasswordChanged event
 * copies the box's SecurePassword into ClusterSelectionViewModel.Password.Value.
 */
using DpackCollector.Controls.Base;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Utility;
using System.Windows.Controls;
using System.Security;
using System.Windows;

namespace DpackCollector.Controls.Windows.Collectors.NetApp
{
    public partial class _ClusterSelectionControl : WizardPanelControl
    {
        public _ClusterSelectionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Assumes DataContext is a ClusterSelectionViewModel; any other type throws
        /// InvalidCastException here.
        /// </summary>
        private void pwdPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = (PasswordBox)sender;
            var clusterSelectionViewModel = (ClusterSelectionViewModel)DataContext;
            clusterSelectionViewModel.Password.Value = passwordBox.SecurePassword;
        }

    }
}
