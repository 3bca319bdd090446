/*
 * Builds the view model for choosing between two storage array families, with the legacy family
 * selected at the start. The two select commands set IsLegacySelected on the shared view model.
 * Next writes that flag to AppRunner.Settings.IsLegacy and tells the controller to move on,
 * passing the inverted flag. Back goes to the controller, and Cancel resets the collector run with
 * no output.
 */
using DotNetPLog;
using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Services.Modals.Base;
using Strings = DotNetPLog.Strings;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Services.Windows.Collectors
{
    public class VMAXFamilyService : BaseModalService
    {
        private VMAXFamilyController _vmaxFamilyController;

        public VMAXFamilyService(VMAXFamilyController controller)
        {
            _vmaxFamilyController = controller;
        }

        public VMAXFamilyViewModel GetViewModel()
        {
            VMAXFamilyViewModel viewModel = new VMAXFamilyViewModel
            {
                HeaderText = Strings.GetString(Strings.StringIndex.VMAXFamily_Header),
                ParagraphOneText = Strings.GetString(Strings.StringIndex.VMAXFamily_Description),
                SelectionOneHeader = Strings.GetString(Strings.StringIndex.VMAXFamily_VMAXLegacy),
                SelectionTwoHeader = "VMAX3",
                ComingSoonText = Strings.GetString(Strings.StringIndex.VMAXFamily_ComingSoon),
                SelectButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Select),
                BackButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Back),
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel),
                NextButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Next),
                IsLegacySelected = true
            };

            viewModel.SelectVMAXLegacyAction = new RelayCommand(x => ChangeSelectedType(viewModel, CollectionType.VMAX, legacy: true));
            viewModel.SelectVMAX3Action = new RelayCommand(x => ChangeSelectedType(viewModel, CollectionType.VMAX));
            viewModel.BackButtonAction = new RelayCommand(x => _vmaxFamilyController.GoBack());
            viewModel.CancelButtonAction = new RelayCommand(x => AppRunner.ResetCollectorProcess(CollectorRunOutputOptions.None));
            // The commands close over this view model instance, so GoNext sees whichever family
            // was picked last.
            viewModel.NextButtonAction = new RelayCommand(x => GoNext(viewModel));

            return viewModel;
        }

        private void GoNext(VMAXFamilyViewModel viewModel)
        {
            AppRunner.Settings.IsLegacy = viewModel.IsLegacySelected;
            // IsLegacy is stored before navigating; VMAXFileValidationService.GetViewModel reads
            // it to choose its builder.
            _vmaxFamilyController.GoNext(!viewModel.IsLegacySelected, null);
        }

        /// <summary>
        /// Called with legacy true for the first family and with the default false for the other,
        /// so IsLegacySelected mirrors the last button pressed.
        /// </summary>
        private void ChangeSelectedType(VMAXFamilyViewModel viewModel, CollectionType type, bool legacy = false)
        {
            viewModel.IsLegacySelected = legacy;
        }
    }
}
