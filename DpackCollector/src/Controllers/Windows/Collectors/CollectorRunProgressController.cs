/*
 * Drives the run-progress step: it binds a view model chosen by the output option and passes
 * progress values and status changes straight to its service.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.Collectors;
using DpackCollector.Services.Collectors.Shared;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Windows.Collectors
{
    public class CollectorRunProgressController : LinkedListBaseController<_CollectorRunProgressControl, CollectorRunProgressService>
    {
        public CollectorRunProgressController() : base (new _CollectorRunProgressControl())
        {
            _service = new CollectorRunProgressService(this);
        }

        public void LoadViewModel(CollectorRunOutputOptions output)
        {
            // Upload now and upload kit share one view model and create package gets another; any
            // other option, such as Backup, leaves the current data context as it was.
            if (output == CollectorRunOutputOptions.UploadNow || output == CollectorRunOutputOptions.UploadKit)
            {
                _panel.DataContext = _service.GetUploadNowViewModel();
                return;
            }

            if (output == CollectorRunOutputOptions.CreatePackage)
            {
                _panel.DataContext = _service.GetPackageViewModel();
            }
        }

        public void UpdateProgressBar(double updateValue)
        {
            _service.UpdateProgressBar(updateValue);
        }

        public void UpdateProgressBarStatus(ProgressStatus status)
        {
            _service.UpdateProgressBarStatus(status);
        }
    }
}
