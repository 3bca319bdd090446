/*
 * Describes a dialog listing Active Directory servers whose connection failed: column headers, the
 * server rows, and Retry and OK commands. The interface members Progress, ConnectingText and
 * Status are fixed. Reads return 0 or an empty string, and writes are ignored.
 */
using DpackCollector.Controllers.Modals.Interfaces;
using DpackCollector.Models.ViewModels.Entities;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DpackCollector.Models.ViewModels.Modals.ConnectViaADViewModels
{
    public class ADConnectionErrorsViewModel : IConnectionViewModelModal
    {
        public string Title { get; set; }
        public string Notes { get; set; }

        public string ServerColumnHeader { get; set; }
        public string ProgressColumnHeader { get; set; }
        public string StatusColumnHeader { get; set; }
        public string RetryColumnHeader { get; set; }

        public ObservableCollection<ActiveDirectoryScanResultConnectionViewModel> Servers { get; set; }

        public string OkButtonText { get; set; }
        public ICommand Retry { get; set; }
        public ICommand OK { get; set; }

        #region IModalViewModel interface

        /// <summary>
        /// The setters are empty, so code written against the interface can assign progress here
        /// with no effect.
        /// </summary>
        public int Progress { get { return 0; } set {} }
        public string ConnectingText { get { return ""; } set { } }

        public string Status { get { return ""; } set { } }
        #endregion
    }
}
