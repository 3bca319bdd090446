using DpackCollector.Models.ViewModels.Modals.QuitViewModels;
using DpackCollector.Services.Modals.Base;
using static DotNetPLog.Strings;

namespace DpackCollector.Services.Modals.QuitServices
{
    /// <summary>
    /// Busy notice with no buttons; it has no commands, so whatever opened it has to close it.
    /// </summary>
    public class PleaseWaitService : BaseModalService
    {
        public PleaseWaitService()
        {
        }

        public PleaseWaitViewModel GetViewModel()
        {
            var viewModel = new PleaseWaitViewModel()
            {
                Title = GetString(StringIndex.IN_PROGRESS),
                Message = GetString(StringIndex.IN_PROGRESS_ANIMATION),
            };

            return viewModel;
        }
    }
}
