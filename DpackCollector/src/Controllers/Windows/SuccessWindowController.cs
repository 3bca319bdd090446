/*
 * Controls the success window. The service is created in the constructor, but the view model is
 * bound only when LoadViewModel runs, which then has the window set its message.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows;
using DpackCollector.Services.Windows;

namespace DpackCollector.Controllers.Windows
{
    public class SuccessWindowController : LinkedListBaseController<SuccessWindow, SuccessWindowService>
    {
        public SuccessWindowController() : base(new SuccessWindow())
        {
            _service = new SuccessWindowService(this);
        }

        public void LoadViewModel()
        {
            _panel.DataContext = _service.GetViewModel();
            // This runs after the data context is set, so the window sets its message with the new
            // view model already bound.
            _panel.SetMessage();
        }
    }
}
