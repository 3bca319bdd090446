/*
 * Code-behind for a draggable sudo password dialog that mirrors its password box into a
 * SudoPasswordViewModel data context. Putting SecureStringField.DummyValue into the box raises the
 * change handler, which marks the password as cached. Any edit makes the text differ from that
 * value and clears the flag.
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
    public partial class SudoPasswordModal : ICredentialModal
    {
        public SudoPasswordModal()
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
            // The casts throw unless DataContext is a SudoPasswordViewModel; Password.Value is
            // replaced on every keystroke.
            var pwdBox = (PasswordBox) sender;
            ((SudoPasswordViewModel) DataContext).PasswordIsCached = pwdBox.Password == SecureStringField.DummyValue;
            ((SudoPasswordViewModel) DataContext).Password.Value = pwdBox.SecurePassword;
        }


        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }
    }
}
