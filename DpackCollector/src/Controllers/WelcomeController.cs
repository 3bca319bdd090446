/*
 * Creates the welcome window and binds it to a view model built by the welcome service;
 * UpdateLanguage replaces that data context with a freshly built view model so bindings read
 * current values.
 */
using DpackCollector.Controllers.Windows.Base;
using DpackCollector.Controls.Windows.Introduction;
using DpackCollector.Services.Windows;

namespace DpackCollector.Controllers
{
    public class WelcomeController : WindowControllerBase<WelcomeWindow, WelcomeService>
    {
        public WelcomeController() : base(new WelcomeWindow())
        {
            _service = new WelcomeService(this);
            _window.DataContext = _service.GetViewModel();
        }

        public void UpdateLanguage()
        {
            _window.DataContext = _service.GetViewModel();
        }
    }
}
