/*
 * Builds the file validation step, creating its service and binding a view model that the service
 * picks by the collection type given, such as Netbackup or Networker.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.Collectors;
using DpackCollector.Services.Windows.Collectors.Shared;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Windows.Collectors
{
    public class FileValidationController:LinkedListBaseController<_FileValidation,FileValidationService>
    {
        public FileValidationController(CollectionType scanType):base(new _FileValidation())
        {
            _service = new FileValidationService(this);
            _panel.DataContext = _service.GetViewModel(scanType);
        }
    }
}
