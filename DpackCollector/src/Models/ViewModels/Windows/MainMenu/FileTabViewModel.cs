/*
 * Data for the file tab: titles, descriptions and start-button texts for the two scan kinds, a
 * start command for each, an info message, and flags for which kinds are requested.
 */
using System;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Windows.MainMenu
{
    public class FileTabViewModel
    {
        public string DossierTitle { get; set; }
        public string SqueezeTitle { get; set; }

        public string DossierText { get; set; }
        public string SqueezeText { get; set; }

        public string DossierStartText { get; set; }
        public string SqueezeStartText { get; set; }

        public string RequestedText { get; set; }

        /// <summary>
        /// Each command starts one kind of scan; whoever builds this view model supplies them.
        /// </summary>
        public ICommand StartDossierScanProcess { get; set; }
        public ICommand StartSqueezeScanProcess { get; set; }

        public String InfoMessage
        {
            get;set;
        }
        public bool IsDossierRequested { get; set; }
        public bool IsSqueezeRequested { get; set; }
    }
}
