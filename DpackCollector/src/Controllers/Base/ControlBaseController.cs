/*
 * Generic holder pairing a UserControl panel with a modal service; the constructor stores only the
 * panel, so derived classes set _service themselves.
 */
using DpackCollector.Services.Modals.Base;
using System.Windows.Controls;

namespace DpackCollector.Controllers.Base
{
    public abstract class ControlBaseController<TPanel, TService>
        where TPanel : UserControl, new()
        where TService : BaseModalService
    {
        protected TPanel _panel;
        protected TService _service;

        public ControlBaseController(TPanel panel)
        {
            _panel = panel;
        }

        public virtual TPanel Panel { get { return _panel; } }
    }
}
