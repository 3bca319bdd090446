/*
 * Runs a modal that asks the user to choose between two file-type options, stored as a nullable
 * bool TTPSelected that starts as null. Continue stays disabled until a choice exists, and it
 * closes the modal with that choice. Cancel closes the modal with null. After the modal closes,
 * the caller reads the result through GetFileType, so null there means the user cancelled.
 */
using System.Windows;
using DotNetPLog;
using static DotNetPLog.Strings;
using DpackCollector.Controllers.Modals.VMAXFileTypeControllers;
using DpackCollector.Controls.Modals.VMAXFileTypeModals;
using DpackCollector.Models.Commands;
using DpackCollector.Models.DataModels;
using DpackCollector.Models.ViewModels.Modals.VMAXFileTypeViewModels;

using DpackCollector.Services.Modals.Base;

namespace DpackCollector.Services.Modals.VMAXFileTypeServices
{
    public class VMAXFileTypeService : BaseModalService
    {

        private VMAXFileTypeViewModel _viewModel { get; set; }


        private VMAXFileTypeController _controller { get; set; }
        private VMAXFileTypeModal _modal { get; set; }


        public VMAXFileTypeService(VMAXFileTypeController controller, VMAXFileTypeModal modal)
        {
            this._controller = controller;
            this._modal = modal;
        }

        /// <summary>
        /// Stores the view model so that Proceed and GetFileType work on the same instance the
        /// buttons are bound to.
        /// </summary>
        public VMAXFileTypeViewModel GetViewModel()
        {
            VMAXFileTypeViewModel viewModel = new VMAXFileTypeViewModel
            {
                WarningMessage = Strings.GetString(StringIndex.VMAXFileType_WarningMessage),
                TTPLabel = Strings.GetString(StringIndex.VMAXFileType_TTPLabel),
                BTPLabel = Strings.GetString(StringIndex.VMAXFileType_BTPLabel),
                CancelButtonText = Strings.GetString(StringIndex.GenericButtonText_Cancel),
                ContinueButtonText = Strings.GetString(StringIndex.GenericButtonText_Continue),
                TTPSelected = null
            };

            viewModel.CancelButtonAction = new RelayCommand(x => this.Proceed(null));
            // Continue is enabled only once the user has made a choice, which means it never
            // passes null.
            viewModel.ContinueButtonAction = new RelayCommand(x => viewModel.TTPSelected.HasValue, x => this.Proceed(viewModel.TTPSelected));

            this._viewModel = viewModel;

            return viewModel;
        }

        public bool? GetFileType()
        {
            return this._viewModel.TTPSelected;
        }

        /// <summary>
        /// Writes the result before closing, so GetFileType already sees it when the caller reads
        /// it after the modal closes.
        /// </summary>
        private void Proceed(bool? ttpSelected)
        {
            this._viewModel.TTPSelected = ttpSelected;
            this._controller.CloseModal();
        }
    }
}
