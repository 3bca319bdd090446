/*
 * Builds a yes/no confirmation for stopping or quitting the collector. The title and body are
 * chosen from the current collection type, the exit code and the output option. OpticalPrime runs
 * get their own texts, while other collectors tell an upload apart from packaging when a run is
 * cancelled. Both buttons record the answer in the controller's StopCollector and then close the
 * modal.
 */
using DpackCollector.Controllers.Modals.QuitControllers;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Modals.QuitViewModels;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;
using static DotNetPLog.Strings;

namespace DpackCollector.Services.Modals.QuitServices
{
    public class StopCollectorService : BaseModalService
    {
        private StopCollectorController _controller;

        public StopCollectorService(StopCollectorController _controller)
        {
            this._controller = _controller;
        }

        public StopCollectorViewModel GetViewModel(ExitCodes code)
        {
            // This instance is always replaced by one of the two builders below, which decide the
            // title and body.
            var viewModel = new StopCollectorViewModel();

            if (AppRunner.Settings.CurrentCollectionType == Utility.Enums.CollectionType.OpticalPrime)
            {
                viewModel = GetOpticalPrimeViewModel(code);
            }
            else
            {
                viewModel = GetOtherCollectorsViewModel(code);
            }

            var noButtonAction = new RelayCommand((x) =>
            {
                CloseModal(false);
            });

            var yesButtonAction = new RelayCommand((x) =>
            {
                CloseModal(true);
            });

            viewModel.NoButtonText = GetString(StringIndex.GenericButtonText_No);
            viewModel.NoButtonAction = noButtonAction;
            viewModel.YesButtonText = GetString(StringIndex.GenericButtonText_Yes);
            viewModel.YesButtonAction = yesButtonAction;

            return viewModel;
        }

        /// <summary>
        /// A cancelled run gets the OpticalPrime stop texts; any other code gets the general quit
        /// header with the OpticalPrime quit body.
        /// </summary>
        private StopCollectorViewModel GetOpticalPrimeViewModel(ExitCodes code)
        {
            if (code == ExitCodes.COLLECTOR_RUN_CANCELLED)
            {
                return new StopCollectorViewModel()
                {
                    Title = GetString(StringIndex.CancelCollection_HeaderOpticalPrimeStopCollector),
                    Body = GetString(StringIndex.CancelCollection_BodyOpticalPrimeStopCollector)

                };
            }
            else
            {
                return new StopCollectorViewModel()
                {
                    Title = GetString(StringIndex.CancelCollection_HeaderGeneralQuitCollector),
                    Body = GetString(StringIndex.CancelCollection_BodyOpticalPrimeQuitCollector)
                };
            }
        }

        private StopCollectorViewModel GetOtherCollectorsViewModel(ExitCodes code)
        {
            if (code == ExitCodes.COLLECTOR_RUN_CANCELLED)
            {
                // UploadNow and UploadKit both count as uploading; every other output option gets
                // the packaging texts.
                if (AppRunner.Settings.OutputOption == CollectorRunOutputOptions.UploadNow || AppRunner.Settings.OutputOption == CollectorRunOutputOptions.UploadKit)
                {
                    return new StopCollectorViewModel()
                    {
                        Title = GetString(StringIndex.CancelCollection_HeaderStopUploading),
                        Body = GetString(StringIndex.CancelCollection_BodyStopUploading)
                    };
                }
                else
                {
                    return new StopCollectorViewModel()
                    {
                        Title = GetString(StringIndex.CancelCollection_HeaderStopPackaging),
                        Body = GetString(StringIndex.CancelCollection_BodyStopPackaging)
                    };
                }
            }

            // For any code other than a cancelled run, only the general quit title is set and Body
            // stays unset.
            return new StopCollectorViewModel()
            {
                Title = GetString(StringIndex.CancelCollection_HeaderGeneralQuitCollector)
            };
        }

        /// <summary>
        /// StopCollector is assigned before CloseModal, so the answer is stored before the modal
        /// closes.
        /// </summary>
        private void CloseModal(bool stopCollector)
        {
            _controller.StopCollector = stopCollector;
            _controller.CloseModal();
        }
    }
}
