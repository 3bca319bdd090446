/*
 * Shows an unhandled-exception dialog with an option to ignore further errors, and lets the caller
 * copy that choice into the shared ConnectionHelper instance. GetViewModel must run before
 * SetIgnoreErrorResponse, which reads the kept view model.
 */
using DotNetPLog;
using DpackCollector.Controllers.Modals.ErrorControllers;
using DpackCollector.Helper;
using DpackCollector.Models.Classes;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Modals.ErrorViewModels;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Services.Modals.ErrorServices
{
    public class UnhandledExceptionService : BaseModalService
    {
        private UnhandledExceptionController _controller;
        /// <summary>
        /// Kept so SetIgnoreErrorResponse can read the checkbox after the dialog has closed.
        /// </summary>
        private UnhandledExceptionViewModel _viewModel;

        public UnhandledExceptionService(UnhandledExceptionController unhandledExceptionController)
        {
            _controller = unhandledExceptionController;
        }
        public object GetViewModel(string title, string body, bool promptStopErrors)
        {
            UnhandledExceptionViewModel viewModel = new UnhandledExceptionViewModel()
            {
                Title = title,
                Body = body,
                OkButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_OK),
                PromptStopErrors = promptStopErrors,
                IgnoreErrors = new Field<bool>()
                {
                    Value = false,
                    Label = Strings.GetString(Strings.StringIndex.UnhandledException_IgnoreErrors)
                }
            };

            viewModel.OK = new RelayCommand((x) => _controller.CloseModal());
            _viewModel = viewModel;

            return viewModel;
        }

        /// <summary>
        /// Copies the checkbox value into the singleton's IgnoreErrors and overwrites any earlier
        /// value. OK itself only closes the dialog, so the choice takes effect only when this
        /// method is called.
        /// </summary>
        public void SetIgnoreErrorResponse()
        {
            ConnectionHelper chInst = SingeltonBase<ConnectionHelper>.Instance;
            chInst.IgnoreErrors = _viewModel.IgnoreErrors.Value;
        }
    }
}
