/*
 * Builds the view model for a modal that lists VMware cluster descriptors with selection
 * checkboxes. Each descriptor is wrapped in an item view model, and the items are sorted by
 * display name and then by target type. Commands created in GetViewModel capture that view model,
 * so the per-item and select-all toggles keep the AllClustersSelected flag and the items'
 * IsSelected values consistent. OK and Cancel both close the modal through the controller with the
 * matching intent and leave the selections on the view model.
 */
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;

using DotNetPLog;

using DpackCollector;
using DpackCollector.Controllers.Modals.ConnectToVMwareControllers;
using DpackCollector.Controllers.Collectors;

using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Models.ConnectToVMwareViewModels;
using DpackCollector.Models.Commands;

using DpackCollector.Services.Modals.Base;


namespace DpackCollector.Services.Modals.ConnectToVMwareServices
{
	public class VmwareClusterDescriptorsResultsService : BaseModalService
	{
        VMwareClusterDescriptorResultsController _controller;
        SelectServersStepController _stepController;

        public VmwareClusterDescriptorsResultsService(VMwareClusterDescriptorResultsController controller, SelectServersStepController stepController)
        {
            _controller = controller;
            _stepController = stepController;
        }

		public VmwareClusterDescriptorSelectionViewModel GetViewModel(VmwareClusterDescriptor[] clusters)
        {
            VmwareClusterDescriptorSelectionViewModel viewModel = new VmwareClusterDescriptorSelectionViewModel()
            {
                Title = Strings.GetString(Strings.StringIndex.VmwareClusterDescriptorSelectionViewModel_Title),
                Notes = Strings.GetString(Strings.StringIndex.VmwareClusterDescriptorSelectionViewModel_Notes),
                NameColumnHeader = Strings.GetString(Strings.StringIndex.VmwareClusterDescriptorSelectionViewModel_NameColumnHeader),
                TargetTypeColumnHeader = Strings.GetString(Strings.StringIndex.VmwareClusterDescriptorSelectionViewModel_TargetTypeColumnHeader),
                OkButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_OK),                
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel),
            };
            
            // A null or empty array still gets an empty collection, so the checks further down can
            // run on it without null tests.
            if(clusters == null || clusters.Length < 1)
            {
                viewModel.Clusters = new ObservableCollection<VMwareClusterDescriptorViewModel>();
            }
            
            else
            {
                var cls = from x in clusters select new VMwareClusterDescriptorViewModel(x);
                // Example: descriptors named B, A and A with different target types come out as
                // both A entries ordered by target type, then B.
                var orderedCls = cls.OrderBy(x => x.DisplayName).ThenBy(x => x.TargetType);
                viewModel.Clusters = new ObservableCollection<VMwareClusterDescriptorViewModel>(orderedCls);
            }

            // The flag is true only when no item is unselected, so an empty list also starts with
            // the flag set.
            viewModel.AllClustersSelected = viewModel.Clusters.FirstOrDefault(x => x.IsSelected == false) == null;

            // The handler reads the item's IsSelected as it stands when the command runs, not a
            // value passed in.
            viewModel.ToggleClusterIsSelected = new RelayCommand<VMwareClusterDescriptorViewModel>((m) =>
            {
                EvaluateSingleClusterToggle(m, viewModel);
            });

            viewModel.ToggleAllClustersSelected = new RelayCommand((x) =>
            {
                EvaluateToggleAllClusters(viewModel);
            });

            viewModel.OK = new RelayCommand(
                    (x) =>
                    {
                        ReturnModal(MessageBoxPromptResultOkCancel.OK);
                    });

            viewModel.Cancel = new RelayCommand(
                (x) =>
                {
                    ReturnModal(MessageBoxPromptResultOkCancel.CANCEL);
                });

            return viewModel;
        }


        /// <summary>
        /// Clearing one item is enough to clear the flag without a scan, but setting one needs a
        /// full scan because other items may still be unselected.
        /// </summary>
        void EvaluateSingleClusterToggle(VMwareClusterDescriptorViewModel descriptor, VmwareClusterDescriptorSelectionViewModel viewModel)
        {
            if (!descriptor.IsSelected)
            {
                viewModel.AllClustersSelected = false;
                return;
            }

            viewModel.AllClustersSelected = viewModel.Clusters.FirstOrDefault(x => x.IsSelected == false) == null;
        }

        /// <summary>
        /// The flag is only read here, not flipped, so whatever value the select-all control has
        /// written into AllClustersSelected is copied onto every item.
        /// </summary>
        void EvaluateToggleAllClusters(VmwareClusterDescriptorSelectionViewModel viewModel)
        {
            viewModel.Clusters.ToList().ForEach((x) =>
            {
                x.IsSelected = viewModel.AllClustersSelected;
            });
        }



        /// <summary>
        /// OK and Cancel differ only in the intent handed to the controller.
        /// </summary>
        void ReturnModal(MessageBoxPromptResultOkCancel intent)
        {
            _controller.CloseModal(intent);
        }
    }
}
