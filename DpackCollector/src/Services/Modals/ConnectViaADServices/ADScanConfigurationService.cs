/*
 * Builds the dialog that collects settings for an Active Directory scan and passes them to the
 * inherited target manager when the user confirms. The domain box is prefilled from the local
 * machine's fully qualified host name, the server box starts empty, and both check boxes start
 * unchecked. Scan and Cancel both close the dialog through the controller, but only Scan starts
 * anything.
 */
using DotNetPLog;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controllers.ConnectViaADControllers;
using DpackCollector.Models.Classes;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Modals.ConnectViaADViewModels;
using DpackCollector.Services.Modals.Base;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace DpackCollector.Services.Modals.ConnectViaADServices
{
    public class ADScanConfigurationService : BaseModalService
    {
        private ADScanConfigurationController _controller;
        private SelectServersStepController _parentController;

        public ADScanConfigurationService(ADScanConfigurationController controller, SelectServersStepController parentController)
        {
            _parentController = parentController;
            _controller = controller;
        }

        public ADScanConfigurationViewModel GetViewModel()
        {
            ADScanConfigurationViewModel viewModel = new ADScanConfigurationViewModel()
            {
                Title = Strings.GetString(Strings.StringIndex.ADScanConfigurationViewModel_Title),
                Notes = Strings.GetString(Strings.StringIndex.ADScanConfigurationViewModel_Notes),
                ActiveDirectoryServer = new StringField()
                {
                    Label = Strings.GetString(Strings.StringIndex.ADScanConfigurationViewModel_ADServerTextBoxLabel),
                    Value = string.Empty,
                },
                Domain = new StringField()
                {
                    Label = Strings.GetString(Strings.StringIndex.ADScanConfigurationViewModel_DomainTextBoxLabel),
                    Value = GetDomain(),
                },
                PromptForCredentials = new Field<bool>()
                {
                    Label = Strings.GetString(Strings.StringIndex.ADScanConfigurationViewModel_PromptForCredentialsCheckBoxLabel),
                    Value = false,
                },
                ServersOnly = new Field<bool>()
                {
                    Label = Strings.GetString(Strings.StringIndex.ADScanConfigurationViewModel_OnlyIncludeServersCheckBoxLabel),
                    Value = false,
                },
                ScanButtonText = Strings.GetString(Strings.StringIndex.ADScanConfigurationViewModel_ScanButtonText),
            };
            
            // The lambda reads the four field values when the command runs, not when it is
            // created, so the scan uses whatever the user typed or ticked in the dialog.
            viewModel.Scan = new RelayCommand((x) => Scan(viewModel.Domain.Value, viewModel.ActiveDirectoryServer.Value, viewModel.PromptForCredentials.Value, viewModel.ServersOnly.Value));
            viewModel.Cancel = new RelayCommand((x) => Cancel());

            return viewModel;
        }

        /// <summary>
        /// For a host name such as 'pc01.corp.example.com' the result is 'corp.example.com'. A host
        /// name without any dot leaves nothing after Skip(1), so the domain box starts as an empty
        /// string.
        /// </summary>
        private string GetDomain()
        {
            // strip the first entry from a fully qualified hostname

            // request associated host details
            string hostName = Dns.GetHostEntry(string.Empty).HostName;

            // split 'HostName', which will be returned as a fully qualified hostname
            // strip the first entry (the host itself) from the result, as we don't require that much information
            IEnumerable<string> skipFirstEntryQuery = hostName.Split('.').ToList().Skip(1);

            // reconstruct the remainder of the fully qualified hostname to display only the domain name
            string domain = string.Join(".", skipFirstEntryQuery);

            // pass out the result
            return domain;
        }

        /// <summary>
        /// The scan request is issued before the dialog closes. If the user leaves the server box
        /// blank, the empty string is passed on as it is.
        /// </summary>
        private void Scan(string domain, string activeDirectoryServer, bool promptForCredentials, bool serversOnly)
        {
            _targetManager.ScanActiveDirectory(domain, activeDirectoryServer, promptForCredentials, serversOnly);
            _controller.CloseModal();
        }

        /// <summary>
        /// Closes without calling the target manager, so no scan is requested.
        /// </summary>
        private void Cancel()
        {
            _controller.CloseModal();
        }
    }
}
