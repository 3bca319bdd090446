/*
 * Code-behind for a draggable credentials dialog that copies what is typed into its password box
 * into a CredentialsViewModel data context. A caller can fill the box with
 * SecureStringField.DummyValue to show that a password is already cached. The change handler then
 * marks the view model as cached, and any later edit makes the text differ from that value, which
 * clears the flag again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Models.Classes;
using DpackCollector.Models.ViewModels.Modals.CredentialsViewModels;
using DpackCollector.Utility;

namespace DpackCollector.Controls.Modals.CredentialsModals
{
    public partial class CredentialsModal : ICredentialModal
    {
        public CredentialsModal()
        {
            InitializeComponent();

            this.MouseDown += Window_MouseDown;
        }


        /// <summary>
        /// Set up dummy place holder for cached password
        /// </summary>
        public void SetCachedPasswordDummy()
        {
            pwdBoxPassword.Password = SecureStringField.DummyValue;
        }


        private void pwdBoxPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // DataContext must be a CredentialsViewModel, or these casts throw; the secure
            // password is copied on every change, including when the dummy is set.
            var pwdBox = (PasswordBox) sender;
            ((CredentialsViewModel) DataContext).PasswordIsCached = pwdBox.Password == SecureStringField.DummyValue;
            ((CredentialsViewModel) DataContext).Password.Value = pwdBox.SecurePassword;
        }


        /// <summary>
        /// Move the window while it is dragged with the left mouse button
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }
    }
}
