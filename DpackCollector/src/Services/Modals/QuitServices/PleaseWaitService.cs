/*
 * Builds the title and message of a please-wait modal; it sets no commands, so it offers no button
 * actions.
 */
using DpackCollector.Models.ViewModels.Modals.QuitViewModels;
using DpackCollector.Services.Modals.Base;
using static DotNetPLog.Strings;

namespace DpackCollector.Services.Modals.QuitServices
{
    public class PleaseWaitService : BaseModalService
    {
        public PleaseWaitService()
        {
        }

        public PleaseWaitViewModel GetViewModel()
        {
            var viewModel = new PleaseWaitViewModel()
            {
                Title = GetString(StringIndex.PleaseWaitViewModel_Title),
                Message = GetString(StringIndex.PleaseWaitViewModel_Message),
            };

            return viewModel;
        }
    }
}
