/*
 * Code-behind for the AD credentials window. It can be dragged with the left mouse button and can
 * put a placeholder in the password box for a cached password. Each password change is pushed into
 * the ADCredentialsViewModel.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Models.ViewModels.Modals.CredentialsViewModels;
using System.Windows;
using System.Windows.Input;

namespace DpackCollector.Controls.Modals.CredentialsModals
{
    public partial class ADCredentialsModal : Window, ICredentialModal
    {
        public ADCredentialsModal()
        {
            InitializeComponent();
            MouseDown += Window_MouseDown;
        }

        public void SetCachedPasswordDummy()
        {
            // The placeholder makes the box appear filled for a cached password without holding
            // that password.
            pwdBoxPassword.Password = Models.Classes.SecureStringField.DummyValue;
        }

        private void pwdBoxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Any edit that leaves the box different from the placeholder clears PasswordIsCached.
            // The box's SecurePassword then becomes the view model's password value.
            var passwordBox = ((System.Windows.Controls.PasswordBox)sender);
            ((ADCredentialsViewModel)DataContext).PasswordIsCached = passwordBox.Password == Models.Classes.SecureStringField.DummyValue;
            ((ADCredentialsViewModel)DataContext).Password.Value = passwordBox.SecurePassword;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }
    }
}
