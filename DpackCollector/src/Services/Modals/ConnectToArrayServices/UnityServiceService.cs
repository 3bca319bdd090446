/*
 * Runs a modal that asks for a single password. Continue and Cancel both close the modal through
 * one private method. The only difference between them is the IsCancelled flag they leave on the
 * view model. GetCredentialsResponseModel then hands the caller that flag together with the
 * password, which is null if nothing was entered.
 */
using System.Windows;
using DotNetPLog;
using static DotNetPLog.Strings;
using DpackCollector.Controllers.Modals.ConnectToArrayControllers;
using DpackCollector.Models.Commands;
using DpackCollector.Models.DataModels;
using DpackCollector.Models.ViewModels.Modals.ConnectToArrayViewModels;

using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Helper;
using DpackCollector.Utility.Enums;


namespace DpackCollector.Services.Modals.ConnectToArrayServices
{
    public class UnityServiceService : CredentialsServiceBase<UnityServiceController, UnityServiceViewModel>
    {
        public UnityServiceService(UnityServiceController controller) : base(controller)
        {

        }

        public UnityServiceViewModel GetViewModel()
        {
            UnityServiceViewModel viewModel = new UnityServiceViewModel()
            {
                ContinueButtonText = Strings.GetString(StringIndex.GenericButtonText_Continue),
                CancelButtonText = Strings.GetString(StringIndex.GenericButtonText_Cancel),
                HeaderText = Strings.GetString(StringIndex.UnityService_Header),
                Password = null
            };

            // Both buttons route to Continue; the flag argument tells the caller which button
            // closed the modal.
            viewModel.ContinueButtonAction = new RelayCommand(x => this.Continue(false));
            viewModel.CancelButtonAction = new RelayCommand(x => this.Continue(true));

            this._viewModel = viewModel;

            return viewModel;
        }

        public override CredentialsResponseModel GetCredentialsResponseModel()
        {
            return new CredentialsResponseModel { Cancel = this._viewModel.IsCancelled, Password = this._viewModel.Password };
        }

        /// <summary>
        /// The flag is set before CloseModal so that it is already recorded when the caller reads
        /// the response after the modal closes.
        /// </summary>
        private void Continue(bool cancelled)
        {
            this._viewModel.IsCancelled = cancelled;
            this._controller.CloseModal();
        }
    }
}
