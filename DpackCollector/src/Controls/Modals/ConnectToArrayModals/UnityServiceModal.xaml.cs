/*
 * Drag-movable credential dialog whose code-behind copies the password box's SecurePassword into
 * the UnityServiceViewModel held as DataContext.
 */
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Models.ViewModels.Modals.ConnectToArrayViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DpackCollector.Controls.Modals.ConnectToArrayModals
{
    public partial class UnityServiceModal : Window, ICredentialModal
    {
        public UnityServiceModal()
        {
            InitializeComponent();
            this.MouseDown += Window_MouseDown;
        }

        /// <summary>
        /// Runs on every change; the cast needs DataContext to be a UnityServiceViewModel before
        /// the user types, or it throws.
        /// </summary>
        private void pwdPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = (PasswordBox)sender;
            var viewmodel = (UnityServiceViewModel)DataContext;

            viewmodel.Password = passwordBox.SecurePassword;
        }

        /// <summary>
        /// Only the left button starts a drag, because DragMove throws unless the left button is
        /// down.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }

        /// <summary>
        /// Required by ICredentialModal; this dialog does nothing here.
        /// </summary>
        public void SetCachedPasswordDummy()
        {
        }
    }
}
