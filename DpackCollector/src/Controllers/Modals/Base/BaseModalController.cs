/*
 * Base for plain modal windows that keeps the window and its service. Every show, close or hide
 * first checks for a null window, then keeps the app's window stack in step: it pushes before
 * showing and removes before closing or hiding.
 */
using DpackCollector.Controllers.Modals.Interfaces;
using DpackCollector.Services.Modals.Base;
using System.Windows;
using DpackCollector.Utility;
using System.Windows.Controls;

namespace DpackCollector.Controllers.Modals.Base
{
    public abstract class BaseModalController<TModal, TService>
        : IModalController
        where TModal : Window
        where TService : BaseModalService
    {
        protected TModal _modal;
        protected TService _service;

        /// <summary>
        /// The text is cleared first, so repeated calls replace rather than append. Empty text
        /// leaves the control's visibility as it was.
        /// </summary>
        public void AddHyperlinkText(ref TextBlock control, string text)
        {
            control.Text = "";
            
            if (!string.IsNullOrEmpty(text))
            {
                control.Visibility = Visibility.Visible;

                ControlExtensions.AddTextWithLinks(control, text);
            }
        }

        public virtual void RetryConnection()
        {
            
        }

        public virtual void OpenModal()
        {
            if(_modal == null)
            {
                return;
            }

            AppRunner.AddWindowToStack(_modal);

            _modal.Show();
        }

        /// <summary>
        /// ShowDialog blocks until the window closes, so callers read results after this returns.
        /// OpenModal's Show returns at once.
        /// </summary>
        public virtual void ShowDialogModal()
        {
            if (_modal == null)
            {
                return;
            }

            AppRunner.AddWindowToStack(_modal);

            _modal.ShowDialog();
        }

        public virtual void CloseModal()
        {
            if (_modal == null)
            {
                return;
            }

            AppRunner.RemoveWindowFromStack(_modal);

            _modal.Close();
        }

        public virtual void HideModal()
        {
            if (_modal == null)
            {
                return;
            }

            AppRunner.RemoveWindowFromStack(_modal);

            _modal.Hide();
        }
    }
}
