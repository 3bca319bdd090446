/*
 * Wraps the backup collection panel and its service; LoadViewModel asks the service for a view
 * model matching the given progress status and binds it, replacing whatever the panel showed
 * before.
 */
using DpackCollector.Controllers.Base;
using DpackCollector.Controls.Windows.Collectors;
using DpackCollector.Services.Windows.Collectors.Shared;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Controllers.Windows.Collectors
{
    public class BackupCollectionController : LinkedListBaseController<_BackupCollectionControl, BackupCollectionService>
    {
        public BackupCollectionController() : base(new _BackupCollectionControl())
        {
                _service = new BackupCollectionService(this);
                _panel = new _BackupCollectionControl();
        }

        public void LoadViewModel(ProgressStatus status)
        {
            _panel.DataContext = _service.GetViewModel(status);
        }
    }
}
