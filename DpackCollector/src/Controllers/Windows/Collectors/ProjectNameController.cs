/*
 * Builds the project name step, creating its service and binding the service's view model to the
 * panel as soon as the controller is constructed.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.Collectors;
using DpackCollector.Services.Collectors.Shared;

namespace DpackCollector.Controllers.Windows.Collectors
{
    public class ProjectNameController : LinkedListBaseController<_ProjectNameControl, ProjectNameService>
    {
        public ProjectNameController() : base(new _ProjectNameControl())
        {
               _service = new ProjectNameService(this);
               _panel.DataContext = _service.GetViewModel();
        }
    }
}
