/*
 * Plain data holder for the Active Directory scan dialog, with field objects for server, domain
 * and two boolean options plus scan and cancel commands; it raises no change notifications itself.
 */
using DpackCollector.Models.Classes;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.ConnectViaADViewModels
{
    public class ADScanConfigurationViewModel
    {
        public string Title { get; set; }
        public string Notes { get; set; }        

        public StringField ActiveDirectoryServer { get; set; }
        public StringField Domain { get; set; }
        public Field<bool> PromptForCredentials { get; set; }
        public Field<bool> ServersOnly { get; set; }
        public string ScanButtonText { get; set; }

        public ICommand Scan { get; set; }
        public ICommand Cancel { get; set; }
    }
}
