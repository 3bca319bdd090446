/*
 * Shows a communication error raised during discovery and lets the user choose between retrying
 * and cancelling. The choice is written to the controller's DoRetryConnection flag before the
 * dialog closes, so the caller reads it after closing.
 */
using DotNetPLog;
using DpackCollector.Controllers.Modals.ErrorControllers;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Modals.ErrorViewModels;
using DpackCollector.Services.Modals.Base;
using System;

namespace DpackCollector.Services.Modals.ErrorServices
{
    public class CommunicationErrorDuringDiscoveryService : BaseModalService
    {
        private CommunicationErrorDuringDiscoveryController _controller;

        public CommunicationErrorDuringDiscoveryService(CommunicationErrorDuringDiscoveryController controller)
        {
            _controller = controller;
        }

        public CommunicationErrorDuringDiscoveryViewModel GetViewModel(string title, string body)
        {
            // The Retry and Cancel button texts are the first and second format arguments of the
            // instructions, so the instructions name the same labels that appear on the buttons.
            CommunicationErrorDuringDiscoveryViewModel viewModel = new CommunicationErrorDuringDiscoveryViewModel()
            {
                Title = title,
                Body = body,
                Instructions = String.Format(Strings.GetString(Strings.StringIndex.CommunicationErrorDuringDiscoveryViewModel_Instructions),
                                    Strings.GetString(Strings.StringIndex.GenericButtonText_Retry),
                                    Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel)),
                RetryButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Retry),
                Retry = new RelayCommand((x) => Respond(true)),
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel),
                Cancel = new RelayCommand((x) => Respond(false)),
            };

            return viewModel;
        }

        /// <summary>
        /// The flag is set before CloseModal so it is already valid once the dialog is gone.
        /// </summary>
        private void Respond(bool retry)
        {
            _controller.DoRetryConnection = retry;
            _controller.CloseModal();
        }
    }
}
