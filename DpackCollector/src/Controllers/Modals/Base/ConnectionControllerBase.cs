/*
 * Base for connection-progress modals. Status updates, connection errors and retries are forwarded
 * to the service, and the window methods show and close the modal along with the app's window
 * stack. The Temp subclass adds a ConnectionType given at construction.
 */
using DotNetPLog;
using DpackCollector.Controllers.Modals.Interfaces;
using DpackCollector.Utility.Enums;
using System;
using System.Windows;

namespace DpackCollector.Controllers.Modals.Base
{
    public abstract class ConnectionControllerBase<TModal, TService> : IConnectionControllerModal
        where TModal : Window
        where TService : IConnectionServiceModal
    {
        /// <summary>
        /// Neither field is set here. Derived constructors create the service and the window, and
        /// every forwarding method needs _service to be non-null.
        /// </summary>
        protected TModal _modal;
        protected TService _service;

        /// <summary>
        /// The three overloads cover status by target, display text with a progress value, and
        /// status keyed by a target's display name.
        /// </summary>
        public virtual void UpdateConnectionStatus(Target target, ConnectionStatusType status)
        {
            _service.UpdateConnectionStatus(target, status);
        }

        public virtual void UpdateConnectionStatus(Target target, string display, int progress)
        {
            _service.UpdateConnectionStatus(target, display, progress);
        }

        public virtual void UpdateConnectionStatus(string targetDisplayName, ConnectionStatusType connectionStatusType)
        {
            _service.UpdateConnectionStatus(targetDisplayName, connectionStatusType);
        }

        public virtual void SetConnectionError(Target target, string title, string body)
        {
            _service.SetConnectionError(target, title, body);
        }

        public virtual void RetryConnection()
        {
            _service.RetryConnection();
        }

        /// <summary>
        /// A null window makes each of the four window methods a no-op. Otherwise the window is
        /// pushed onto the app stack before it is shown and removed before it is closed or hidden.
        /// </summary>
        public virtual void OpenModal()
        {
            if (_modal == null)
            {
                return;
            }

            AppRunner.AddWindowToStack(_modal);

            _modal.Show();
        }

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

    public abstract class ConnectionControllerBaseTemp<TModal, TService> :
        ConnectionControllerBase<TModal, TService>,
        IConnectionControllerModalTemp
        where TModal : Window
        where TService : IConnectionServiceModal
    {
        /// <summary>
        /// Type is set from the argument and has a public setter, so it can still change after
        /// construction.
        /// </summary>
        public ConnectionControllerBaseTemp(ConnectionType type)
            : base()
        {
            Type = type;
        }

        public ConnectionType Type { get; set; }
    }
}
