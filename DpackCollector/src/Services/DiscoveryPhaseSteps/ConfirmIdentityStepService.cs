/*
 * Builds the identity confirmation step, which shows the end user and, where present, the
 * consultant read from the meta file, and wires up the three possible answers. Identity details
 * appear only when the meta data is valid and its client certificate has not expired; otherwise
 * both people stay null. Confirming persists IdentityAccepted and goes to the main menu. Refuting
 * shuts the application down with IDENTITY_NOT_CONFIRMED. Going back clears the stored EULA
 * acceptance and then returns through the controller.
 */
using DpackCollector.Controllers.DiscoveryPhaseControllers;
using DpackCollector.Models.Commands;
using DpackCollector.Models.Entities;
using DpackCollector.Models.ViewModels.DiscoveryPhaseSteps;
using DpackCollector.Services.Windows.Base;
using DpackCollector.Utility.Enums;
using DpackCollector.Utility;

using DotNetPLog;
using System;
using DpackCollector.Models.Classes;
using DpackCollector.Helper;
using StringIndex = DotNetPLog.Strings.StringIndex;

namespace DpackCollector.Services.DiscoveryPhaseSteps
{
    public class ConfirmIdentityStepService : ServiceBase<ConfirmIdentityStepController, ConfirmIdentityStepViewModel>
    {
        public ConfirmIdentityStepService(ConfirmIdentityStepController controller) : base(controller)
        {
        }

        public override ConfirmIdentityStepViewModel GetViewModel()
        {
            Person endUser = null;
            Person consultant = null;
            DateTime ExpirationDate = _targetManager.GetMetaClientCertExpirationDate();
            // Both conditions must hold: the meta file must be valid and its certificate expiry
            // must still be later than the current UTC time. For example, an expiry one day in the
            // past leaves EndUser and Consultant null, so the view shows neither.
            if (_targetManager.IsMetaValid() && DateTime.UtcNow < ExpirationDate)
            {
                endUser = new Person()
                {
                    FirstName = new StringField() { Label = Strings.GetString(StringIndex.ConfirmIdentityStepViewModel_FirstName_Label), Value = MetaFileHelper.OwnerFirstName },
                    LastName = new StringField() { Label = Strings.GetString(StringIndex.ConfirmIdentityStepViewModel_LastName_Label), Value = MetaFileHelper.OwnerLastName },
                    CompanyName = new StringField() { Label = Strings.GetString(StringIndex.ConfirmIdentityStepViewModel_CompanyName_Label), Value = MetaFileHelper.OwnerCompanyName }
                };
                // The consultant is built only when a requester first name exists, so an empty or
                // null name leaves Consultant null even with valid meta data. Unlike the end user,
                // the consultant also carries an email field.
                if (!String.IsNullOrEmpty(MetaFileHelper.RequesterFirstName))
                {
                    consultant = new Person()
                    {
                        FirstName = new StringField() { Label = Strings.GetString(StringIndex.ConfirmIdentityStepViewModel_FirstName_Label), Value = MetaFileHelper.RequesterFirstName },
                        LastName = new StringField() { Label = Strings.GetString(StringIndex.ConfirmIdentityStepViewModel_LastName_Label), Value = MetaFileHelper.RequesterLastName },
                        CompanyName = new StringField() { Label = Strings.GetString(StringIndex.ConfirmIdentityStepViewModel_CompanyName_Label), Value = MetaFileHelper.RequesterCompany },
                        Email = new StringField() { Label = Strings.GetString(StringIndex.ConfirmIdentityStepViewModel_Email_Label), Value = MetaFileHelper.RequesterEmail }
                    };
                }
            }

            ConfirmIdentityStepViewModel viewModel = new ConfirmIdentityStepViewModel()
            {
                Title = Strings.GetString(StringIndex.ConfirmIdentityStepViewModel_EndUserHeader),
                InstructionsText = String.Format(Strings.GetString(StringIndex.ConfirmIdentityStepViewModel_Instructions), _targetManager.GetMetaFileAppUrl()),
                EndUser = endUser,
                ConsultantSectionTitle = Strings.GetString(StringIndex.ConfirmIdentityStepViewModel_ConsultantHeader),
                ConsultantSectionText = Strings.GetString(StringIndex.ConfirmIdentityStepViewModel_ConsultantNotes),
                Consultant = consultant,
                BackButtonText = Strings.GetString(StringIndex.GenericButtonText_Back),
                CancelButtonText = Strings.GetString(StringIndex.ConfirmIdentityStepViewModel_CancelButtonText),
                ConfirmButtonText = Strings.GetString(StringIndex.ConfirmIdentityStepViewModel_ConfirmButtonText),
                GoBack = new RelayCommand((x) => !AppRunner.EulaAccepted, (x) => GoToBack()),
                ConfirmIdentity = new RelayCommand((x) => IdentityConfirmed()),
                RefuteIdentity = new RelayCommand((x) => AppRunner.ShutdownApplication(ExitCodes.IDENTITY_NOT_CONFIRMED)),
            };

            System.Windows.Media.ImageSource logo = null;
            // ConsultantLogo is assigned only when GetLogo reports success; otherwise it keeps its
            // default value.
            if (MetaFileHelper.GetLogo(out logo))
            {
                viewModel.ConsultantLogo = logo;
            }

            // Stored in the base class field so the service holds on to the instance it last
            // handed out.
            _viewModel = viewModel;

            return viewModel;
        }

        private void IdentityConfirmed()
        {
            // The flag is written and saved before navigating, so the persisted value is already
            // in place when the main menu takes over.
            DpackCollector.Properties.Settings.Default.IdentityAccepted = true;
            DpackCollector.Properties.Settings.Default.Save();
            
            AppRunner.ProceedToMainMenu();
        }

        private void GoToBack()
        {
            // The EULA flag is cleared and saved before the controller steps back, so the earlier
            // acceptance is no longer stored.
            DpackCollector.Properties.Settings.Default.EulaAccepted = false;
            DpackCollector.Properties.Settings.Default.Save();
            
            _controller.GoBack();
        }
    }
}
