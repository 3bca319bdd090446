using System.Windows;
using DpackCollector.Controllers.Windows.Interfaces;

namespace DpackCollector.Controllers.Windows.Base
{
    /// <summary>
    /// Controller for the Base Window
    /// </summary>
    /// <typeparam name="TWindow"></typeparam>
	public class WindowControllerBase<TWindow> : IWindowController
        where TWindow : Window
    {
        /// <summary>
        /// Window owned by this controller; derived controllers fill its grids.
        /// </summary>
        protected TWindow _window;

        /// <summary>
        /// Constructor for the WindowController
        /// </summary>
        /// <param name="window"></param>
        public WindowControllerBase(TWindow window)
        {
            _window = window;
        }
        /// <summary>
        /// Open the Window
        /// </summary>
        public virtual void OpenWindow()
        {
            // The window is pushed on the app stack before it is shown and removed before it is
            // hidden, keeping the stack in step with visibility.
            AppRunner.AddWindowToStack(_window);
            _window.Show();
        }

        public virtual void CloseWindow()
        {
            AppRunner.RemoveWindowFromStack(_window);
            // Hides rather than closes, so the same window instance can be shown again.
            _window.Hide();
        }
    }

    /// <summary>
    /// Controller for a Window that holds a Service
    /// </summary>
    /// <typeparam name="TWindow"></typeparam>
    /// <typeparam name="TService"></typeparam>
    public class WindowControllerBase<TWindow, TService> : WindowControllerBase<TWindow>
        where TWindow : Window
    {
        /// <summary>
        /// Left unset by this base; derived classes assign it.
        /// </summary>
        protected TService _service;

        public WindowControllerBase(TWindow window) : base(window)
        {
        }
    }
}
