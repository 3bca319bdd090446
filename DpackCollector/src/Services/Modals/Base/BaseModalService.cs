/*
 * Base for modal services; it captures the TargetManager singleton when a derived service is
 * constructed.
 */
namespace DpackCollector.Services.Modals.Base
{
    public abstract class BaseModalService
    {
        protected TargetManager _targetManager;

        public BaseModalService()
        {
            _targetManager = TargetManager.Instance;
        }
    }
}
