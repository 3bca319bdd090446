/*
 * Wizard panel that copies the address, username and password fields into an AddArrayViewModel on
 * every change, keeping the view model in step with the screen.
 */
using System.Windows;
using System.Windows.Controls;

using DpackCollector.Controls.Base;
using DpackCollector.Models.ViewModels.Collectors;

namespace DpackCollector.Controls.Windows.Collectors
{
    public partial class _AddArrayControl : WizardPanelControl
    {
        public _AddArrayControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each handler re-reads DataContext, so it must hold an AddArrayViewModel whenever the
        /// user types, or the cast throws.
        /// </summary>
        private void txtAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textbox = (TextBox)sender;
            var viewmodel = (AddArrayViewModel)DataContext;

            viewmodel.Address.Value = textbox.Text;
        }

        private void txtUsername_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textbox = (TextBox)sender;
            var viewmodel = (AddArrayViewModel)DataContext;

            viewmodel.UserName.Value = textbox.Text;
        }

        /// <summary>
        /// SecurePassword is copied instead of Password, so the plain text is never read here.
        /// </summary>
        private void pwdBoxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordbox = (PasswordBox)sender;
            var viewmodel = (AddArrayViewModel)DataContext;

            viewmodel.Password.Value = passwordbox.SecurePassword;
        }
    }
}
