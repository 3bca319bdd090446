/*
 * Shows a dialog where the user picks how SSL certificates for a VMware connection are handled.
 * The service returns nothing itself: the choice stays in the view model's SelectedOption, and the
 * caller reads it after the dialog closes. GetViewModel fills in the texts and the option list and
 * wires three commands. Every way out goes through ReturnModal, which only closes the dialog
 * through the controller.
 */
using DotNetPLog;
using DpackCollector.Controllers.Modals.ConnectToVMwareControllers;
using DpackCollector.Models.Classes;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Models.ViewModels.Modals.ConnectToVMwareViewModels;
using DpackCollector.Services.Modals.Base;
using System;
using System.Windows.Controls;

namespace DpackCollector.Services.Modals.ConnectToVMwareServices
{
    public class VmwareSslCertificateOptionSelectionService : BaseModalService
    {
        private VmwareSslCertificateOptionSelectionController _controller;

        public VmwareSslCertificateOptionSelectionService(VmwareSslCertificateOptionSelectionController controller)
        {
            _controller = controller;
        }

        /// <summary>
        /// targetName only changes the notes text. Null or empty gives the generic unknown-target
        /// note; otherwise the name is passed as the single format argument of the known-target
        /// note.
        /// </summary>
        public VmwareSslCertificateOptionSelectionViewModel GetViewModel(string targetName)
        {
            VmwareSslCertificateOptionSelectionViewModel viewModel = new VmwareSslCertificateOptionSelectionViewModel
            {
                Title = Strings.GetString(Strings.StringIndex.VmwareSslCertificateOptionSelectionViewModel_Title),
                CertificateOptions = GetOptions(),
                OkButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_OK),
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Cancel),
            };

            if (String.IsNullOrEmpty(targetName))
            {
                viewModel.Notes = Strings.GetString(Strings.StringIndex.VmwareSslCertificateOptionSelectionViewModel_Notes_UnknownTarget);
            }
            else
            {
                var noteText = Strings.GetString(Strings.StringIndex.VmwareSslCertificateOptionSelectionViewModel_Notes_KnownTarget);
                viewModel.Notes = String.Format(noteText, targetName);
            }


            // OK stays disabled while SelectedOption is NONE, so the dialog can only be confirmed
            // after an option has been picked. Confirming does not copy the choice anywhere else.
            viewModel.OK = new RelayCommand(
                            (x) => viewModel.SelectedOption != Utility.Enums.VmwareSslCertificateOption.NONE,
                            (x) => ReturnModal());

            // The null check keeps the execute action from dereferencing a missing option. Each
            // click overwrites SelectedOption with that option's enum value.
            viewModel.SelectOption = new RelayCommand<VMwareSslCertificateOptionViewModel>(
                            (VMwareSslCertificateOptionViewModel optionViewModel) => optionViewModel != null,
                            (VMwareSslCertificateOptionViewModel optionViewModel) => viewModel.SelectedOption = optionViewModel.Option);

            // Cancel clears SelectedOption before closing, so the caller reads NONE.
            viewModel.Cancel = new RelayCommand((x) => { viewModel.SelectedOption = Utility.Enums.VmwareSslCertificateOption.NONE; ReturnModal(); });

            return viewModel;
        }

        /// <summary>
        /// Builds the three choices in a fixed display order: Windows certificate store, choose
        /// files, clear. NONE is never offered, so it can only mean that nothing was picked or that
        /// the dialog was cancelled.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<VMwareSslCertificateOptionViewModel> GetOptions()
        {
            System.Collections.Generic.List<VMwareSslCertificateOptionViewModel> tmpList = new System.Collections.Generic.List<VMwareSslCertificateOptionViewModel>();

            tmpList.Add(new VMwareSslCertificateOptionViewModel(Strings.GetString(Strings.StringIndex.VMwareSslCertificateOptionViewModel_Options_CertStore), Utility.Enums.VmwareSslCertificateOption.WINDOWS_CERT_STORE));
            tmpList.Add(new VMwareSslCertificateOptionViewModel(Strings.GetString(Strings.StringIndex.VMwareSslCertificateOptionViewModel_Options_FileSystem), Utility.Enums.VmwareSslCertificateOption.CHOOSE_FILES));
            tmpList.Add(new VMwareSslCertificateOptionViewModel(Strings.GetString(Strings.StringIndex.VMwareSslCertificateOptionViewModel_Options_Clear), Utility.Enums.VmwareSslCertificateOption.CLEAR));

            return new System.Collections.ObjectModel.ObservableCollection<VMwareSslCertificateOptionViewModel>(tmpList);
        }


        private void ReturnModal()
        {
            _controller.CloseModal();
        }
    }
}
