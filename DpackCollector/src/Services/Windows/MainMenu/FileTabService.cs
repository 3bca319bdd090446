/*
 * Builds the file tab's view model and turns its two start commands into browser launches.
 * GetViewModel fills the texts from localized strings, reads the Dossier and Squeeze requested
 * flags from the shared CollectionTypeHelper singleton, and wires each command to a private
 * method. Each method joins MetaFileHelper.AppUrl with a tool path and launches the result.
 */
namespace DpackCollector.Services.Windows.MainMenu
{
    using DotNetPLog;
    using DpackCollector.Controllers.Windows.MainMenu;
    using DpackCollector.Helper;
    using DpackCollector.Models.ViewModels.Windows.MainMenu;
    using DpackCollector.Utility.Enums;
    using System.Diagnostics;

    public class FileTabService
    {
        private FileTabController _controller;

        /// <summary>
        /// Resolved from the singleton on every access, so the flags reflect the helper's state at
        /// the moment GetViewModel runs.
        /// </summary>
        private CollectionTypeHelper CollectionTypeInstance
        {
            get { return SingeltonBase<CollectionTypeHelper>.Instance; }
        }
        public FileTabService(FileTabController controller)
        {
            _controller = controller;

        }

        public FileTabViewModel GetViewModel()
        {
            var viewModel = new FileTabViewModel()
            {
                DossierTitle = Strings.GetString(Strings.StringIndex.ScanType_Dossier),
                SqueezeTitle = Strings.GetString(Strings.StringIndex.ScanType_Squeeze),

                DossierStartText = Strings.GetString(Strings.StringIndex.FileTab_DownloadDossier),
                SqueezeStartText = Strings.GetString(Strings.StringIndex.FileTab_DownloadSqueeze),
                DossierText = Strings.GetString(Strings.StringIndex.FileTab_DescriptionDossier),
                SqueezeText = Strings.GetString(Strings.StringIndex.FileTab_DescriptionSqueeze),
                RequestedText = Strings.GetString(Strings.StringIndex.ScanTab_Requested)

            };

            viewModel.InfoMessage = Strings.GetString(Strings.StringIndex.FileTab_InfoMessage);

            // The flags are copied once per GetViewModel call, so a later change in the helper is
            // only seen by a fresh call.
            viewModel.IsDossierRequested = this.CollectionTypeInstance.IsRequested(CollectionType.Dossier);
            viewModel.IsSqueezeRequested = this.CollectionTypeInstance.IsRequested(CollectionType.Squeeze);


            // The command parameter x is ignored; running either command does nothing but open a
            // browser page.
            viewModel.StartDossierScanProcess = new Models.Commands.RelayCommand((x) =>
            {
                this.GoToDossier();
            });

            viewModel.StartSqueezeScanProcess = new Models.Commands.RelayCommand((x) =>
            {
                this.GoToSqueeze();
            });


            return viewModel;

        }

        private void GoToDossier()
        {
            string url = null; 
            var appUrl = MetaFileHelper.AppUrl;

            // Exactly one slash separates the base URL and the path: an AppUrl of "base/" or
            // "base" both give "base/tools/dossier". A null AppUrl throws a NullReferenceException
            // here.
            if (appUrl.EndsWith("/"))
            {
                url = appUrl + "tools/dossier";
            }
            else
            {
                url = appUrl + "/tools/dossier";
            }

            // Handing the URL to the shell opens it in the default browser; an address that does
            // not resolve to a registered handler throws here, on the command's call.
            DpackCollector.Utility.Launcher.LaunchBrowser(url);
        }
        /// <summary>
        /// Same URL joining as GoToDossier, with the squeeze tool path instead.
        /// </summary>
        private void GoToSqueeze()
        {
            string url = null;
            var appUrl = MetaFileHelper.AppUrl;

            if (appUrl.EndsWith("/"))
            {
                url = appUrl + "tools/squeeze";
            }
            else
            {
                url = appUrl + "/tools/squeeze";
            }

            DpackCollector.Utility.Launcher.LaunchBrowser(url);
        }


    }
}
