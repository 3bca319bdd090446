/*
 * Builds the view model for a modal that lists Active Directory scan results with selection
 * checkboxes. The per-item and select-all toggles keep AllResultsSelected and each result's
 * IsSelected consistent. OK can run only while at least one result is selected. On OK the modal
 * closes, the view model produces updated scan results, and those results start the AD
 * auto-connect process on the select-servers step controller. Cancel only closes the modal.
 */
using System.Linq;

using DotNetPLog;

using DpackCollector;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controllers.Modals.ConnectViaADControllers;

using DpackCollector.ViewModels.Modals.ConnectViaADViewModels;

using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Entities;

using DpackCollector.Services.Modals.Base;

namespace DpackCollector.Services.Modals.ConnectViaADServices
{
	public class ADSearchResultsService : BaseModalService
	{
        ADSearchResultsController _controller;
        SelectServersStepController _stepController;

        public ADSearchResultsService(ADSearchResultsController controller, SelectServersStepController stepController)
        {
            _controller = controller;
            _stepController = stepController;
        }

        public ADSearchResultsViewModel GetViewModel(ActiveDirectoryScanResults scanResults)
        {
            ADSearchResultsViewModel viewModel = new ADSearchResultsViewModel(scanResults)
            {
                Title = Strings.GetString(Strings.StringIndex.ADSearchResultsViewModel_Title),
                Notes = Strings.GetString(Strings.StringIndex.ADSearchResultsViewModel_Notes),
                ServerNameColumnHeader = Strings.GetString(Strings.StringIndex.ADSearchResultsViewModel_ServerNameColumnHeader),
                OperatingSystemColumnHeader = Strings.GetString(Strings.StringIndex.ADSearchResultsViewModel_OperatingSystemColumnHeader),
                OkButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_OK),
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel),
            };

            viewModel.ToggleResultIsSelected = new RelayCommand<ADScanResultViewModel>((m) =>
            {
                EvaluateSingleToggle(m, viewModel);
            });

            viewModel.ToggleAllResultsSelected = new RelayCommand((x) =>
            {
                EvaluateToggleAllResults(viewModel);
            });

            viewModel.OK = new RelayCommand((x) =>
                {                    
                    // Can-execute check: OK stays disabled while nothing is selected, including
                    // when the list is empty.
                    return viewModel.Results.FirstOrDefault(y => y.IsSelected == true) != null;
                },
                (x) =>
                {
                    ReturnSelectedResultsToStepController(viewModel);
                });

            viewModel.Cancel = new RelayCommand(
                (x) =>
                {
                    _controller.CloseModal();
                });

            return viewModel;
        }


        /// <summary>
        /// Clearing one result clears the select-all flag at once, while setting one needs a scan
        /// of every result.
        /// </summary>
        void EvaluateSingleToggle(ADScanResultViewModel result, ADSearchResultsViewModel viewModel)
        {
            if(!result.IsSelected)
            {
                viewModel.AllResultsSelected = false;
                return;
            }

            viewModel.AllResultsSelected = viewModel.Results.FirstOrDefault(x => x.IsSelected == false) == null;
        }

        /// <summary>
        /// Copies the select-all value that the view has already written into AllResultsSelected
        /// onto every result.
        /// </summary>
        void EvaluateToggleAllResults(ADSearchResultsViewModel viewModel)
        {
            viewModel.Results.ToList().ForEach((x) =>
            {
                x.IsSelected = viewModel.AllResultsSelected;
            });
        }



        /// <summary>
        /// The modal is closed first, then the selections are folded into the scan results, and
        /// only then does the auto-connect process start with them.
        /// </summary>
        void ReturnSelectedResultsToStepController(ADSearchResultsViewModel viewModel)
        {
            _controller.CloseModal();

            ActiveDirectoryScanResults scanResults = viewModel.UpdateScanResults();

            _stepController.InitializeADAutoConnectProcess(scanResults);
        }
    }
}
