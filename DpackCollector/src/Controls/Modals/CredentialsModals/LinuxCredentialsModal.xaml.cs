/*
 * Drag-movable Linux credentials dialog whose handlers push username, password, sudo and superuser
 * fields into the LinuxCredentialsViewModel in DataContext. They also toggle the sudo and
 * superuser options so that filling one path disables the other. A password equal to
 * SecureStringField.DummyValue marks the credentials as cached. Every handler casts DataContext,
 * so the view model must be set before any input arrives.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Models.Classes;
using DpackCollector.Models.ViewModels.Modals.CredentialsViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DpackCollector.Controls.Modals.CredentialsModals
{
    public partial class LinuxCredentialsModal : Window, ICredentialModal
    {
        public LinuxCredentialsModal()
        {
            InitializeComponent();
            this.MouseDown += Window_MouseDown;
        }

        public void SetCachedPasswordDummy()
        {
        }

        /// <summary>
        /// Typing exactly "root" hides the superuser prompt; any other name leaves the flag
        /// unchanged, so it is not shown again if the name changes back.
        /// </summary>
        private void txtBlockText_TextChanged(object sender, RoutedEventArgs e)
        {
            var viewmodel = (LinuxCredentialsViewModel)DataContext;
            if (viewmodel.UsernameText == "root")
            {
                viewmodel.ShowSuperUserPrompt = false;
            }
        }

        /// <summary>
        /// PasswordIsCached compares the plain text with the dummy placeholder; all three password
        /// handlers write this same flag, so the box edited last decides it.
        /// </summary>
        private void pwdBoxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = (PasswordBox)sender;
            var viewmodel = (LinuxCredentialsViewModel)DataContext;
            viewmodel.PasswordIsCached = passwordBox.Password == SecureStringField.DummyValue;
            viewmodel.UsernamePassword.Value = passwordBox.SecurePassword;
        }

        /// <summary>
        /// Any non-empty sudo password disables the superuser option: length 3 gives
        /// SuperUserEnabled false, and clearing back to length 0 turns it on again.
        /// </summary>
        private void pwdBoxPassword_PasswordChangedSudo(object sender, RoutedEventArgs e)
        {
            var passwordBox = (PasswordBox)sender;
            var viewmodel = (LinuxCredentialsViewModel)DataContext;
            viewmodel.PasswordIsCached = passwordBox.Password == SecureStringField.DummyValue;
            viewmodel.SudoPassword.Value = passwordBox.SecurePassword;
            viewmodel.SuperUserEnabled = viewmodel.SudoPassword.Value.Length == 0;
        }

        /// <summary>
        /// Sudo stays enabled only while both the superuser password and the superuser username are
        /// empty.
        /// </summary>
        private void pwdBoxPassword_PasswordChangedSuperUser(object sender, RoutedEventArgs e)
        {
            var passwordBox = (PasswordBox)sender;
            var viewmodel = (LinuxCredentialsViewModel)DataContext;
            viewmodel.PasswordIsCached = passwordBox.Password == SecureStringField.DummyValue;
            viewmodel.SuperUserPassword.Value = passwordBox.SecurePassword;
            viewmodel.SudoEnabled = viewmodel.SuperUserPassword.Value.Length == 0 && viewmodel.SuperUserUsernameText.Length == 0;
        }

        /// <summary>
        /// Applies the same rule from the username box, so a non-empty value in either superuser
        /// field disables sudo.
        /// </summary>
        private void txtBlockText_TextChangedSuperUser(object sender, RoutedEventArgs e)
        {
            var viewmodel = (LinuxCredentialsViewModel)DataContext;
            viewmodel.SudoEnabled = viewmodel.SuperUserPassword.Value.Length == 0 && viewmodel.SuperUserUsernameText.Length == 0;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }
    }
}
