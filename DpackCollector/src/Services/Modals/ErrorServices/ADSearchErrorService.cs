/*
 * Builds a one-button error dialog for Active Directory search problems. The title and body are
 * shown exactly as the caller gives them, and OK only closes the dialog through the controller.
 */
using DotNetPLog;
using DpackCollector.Controllers.ErrorControllers;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Modals.ErrorViewModels;
using DpackCollector.Services.Modals.Base;

namespace DpackCollector.Services.Modals.ErrorServices
{
    public class ADSearchErrorService : BaseModalService
    {
        private ADSearchErrorController _controller;

        public ADSearchErrorService(ADSearchErrorController controller)
        {
            _controller = controller;
        }

        public ADSearchErrorViewModel GetViewModel(string title, string body)
        {
            ADSearchErrorViewModel viewModel = new ADSearchErrorViewModel()
            {
                Title = title,
                Body = body,
                OkButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_OK),
            };

            // No result is stored, so the caller learns nothing beyond the fact that the dialog
            // has closed.
            viewModel.OK = new RelayCommand((x) => _controller.CloseModal());

            return viewModel;
        }
    }
}
