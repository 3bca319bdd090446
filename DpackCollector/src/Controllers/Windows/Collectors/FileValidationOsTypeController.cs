/*
 * Builds the step that starts the folder-or-file flows, binding its service's view model at
 * construction; unlike file validation it takes no collection type.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.Collectors;
using DpackCollector.Services.Windows.Collectors.Shared;

namespace DpackCollector.Controllers.Windows.Collectors
{
    public class FileValidationOsTypeController:LinkedListBaseController<_FileValidationOsType,FileValidationOsTypeService>
    {
        public FileValidationOsTypeController():base(new _FileValidationOsType())
        {
            _service = new FileValidationOsTypeService(this);
            _panel.DataContext = _service.GetViewModel();
        }
    }
}
