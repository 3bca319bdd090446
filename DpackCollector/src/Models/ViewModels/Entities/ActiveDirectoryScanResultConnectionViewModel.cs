/*
 * Tracks one server's connection attempt in a bulk scan so that it can be shown in a bound list.
 * It wraps the server entry found in Active Directory, holds the resulting Target, and keeps a
 * progress value, a status text and a ConnectionStatusType in step. Progress reaching 100 marks
 * the attempt as a success, and some status types set a matching status text. Every setter except
 * ServerName's raises PropertyChanged, also for the derived ProgressLabel, so bound views refresh.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DotNetPLog;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Models.ViewModels.Entities
{
    /// <summary>
    /// A single scan result of our parallelized bulk connection lookup
    /// </summary>
    public class ActiveDirectoryScanResultConnectionViewModel : INotifyPropertyChanged
    {
        #region Initialization and Destruction

        private ServerDescriptionFromActiveDirectory _serverDescription;

        private Target _target;
        private int _progress;
        private string _status;
        private string _statusDescription;

        private ConnectionStatusType _connectionStatusType;


        /// <summary>
        /// A new entry starts as PENDING with the pending status text; the type setter leaves
        /// Status unchanged for PENDING, so the text is set here.
        /// </summary>
        public ActiveDirectoryScanResultConnectionViewModel()
        {
            ConnectionStatusType = ConnectionStatusType.PENDING;
            Status = Strings.GetString(Strings.StringIndex.ConnectionStatusType_PENDING);
        }


        public ActiveDirectoryScanResultConnectionViewModel(ServerDescriptionFromActiveDirectory serverDescription) : this()
        {
            // With a null description, ServerDescription and ServerName both stay null.
            if (serverDescription != null)
            {
                _serverDescription = serverDescription;
                ServerName = serverDescription.Name;
            }
        }

        #endregion

        #region Properties

        public ServerDescriptionFromActiveDirectory
            ServerDescription => _serverDescription;


        public Target
            Target
        {
            get => _target;

            set
            {
                _target = value;
                NotifyPropertyChanged("Target");
            }
        }


        public string
            ServerName { get; set; }


        public int
            Progress
        {
            get => _progress;

            set
            {
                _progress = value;

                // Only exactly 100 changes the status; any other value, including one above 100,
                // just refreshes the label. Setting SUCCESS goes through the setter, which also
                // sets the success status text.
                if (value == 100)
                {
                    ConnectionStatusType = ConnectionStatusType.SUCCESS;
                    NotifyPropertyChanged("ConnectionStatusType");
                }

                NotifyPropertyChanged("ProgressLabel");
                NotifyPropertyChanged("Progress");
            }
        }


        public string
            ProgressLabel
        {
            get
            {
                // The label follows the status type more than Progress. SUCCESS always shows 100
                // percent, IN_PROGRESS shows Progress, and PENDING shows nothing, so progress
                // reported before the type becomes IN_PROGRESS stays hidden.
                switch (_connectionStatusType)
                {
                    case ConnectionStatusType.SUCCESS:
                        return $"{1:P0}";

                    case ConnectionStatusType.IN_PROGRESS:
                        // The cast to double avoids integer division. For example, Progress 42
                        // becomes 0.42, which P0 formats as 42 percent in the current culture.
                        return $"{(double) Progress / 100:P0}";

                    case ConnectionStatusType.FAILED:
                        return Strings.GetString(Strings.StringIndex.ConnectionStatusType_FAILED);

                    case ConnectionStatusType.PENDING:
                    // CANCELLED and SKIPPED also fall through to here and show an empty label.
                    default:
                        return string.Empty;
                }
            }
        }


        public string
            Status
        {
            get => _status;

            set
            {
                _status = value;
                NotifyPropertyChanged("Status");
                NotifyPropertyChanged("ProgressLabel");
            }
        }


        public string
            StatusDescription
        {
            get => _statusDescription;

            set
            {
                _statusDescription = value;
                NotifyPropertyChanged("StatusDescription");
            }
        }


        public ConnectionStatusType
            ConnectionStatusType
        {
            get => _connectionStatusType;

            set
            {
                _connectionStatusType = value;

                // Any other type leaves Status as it is, so the caller supplies that text.
                switch (value)
                {
                    case ConnectionStatusType.CANCELLED:
                    case ConnectionStatusType.SKIPPED:
                        Status = Strings.GetString(Strings.StringIndex.ConnectionStatusType_SKIPPED);
                        break;

                    case ConnectionStatusType.SUCCESS:
                        Status = Strings.GetString(Strings.StringIndex.ConnectionStatusType_SUCCESS);
                        break;
                }

                NotifyPropertyChanged("ProgressLabel");
                NotifyPropertyChanged("ConnectionStatusType");
            }
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Callers pass property names explicitly. With no subscribers the handler is null and the
        /// call does nothing.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "") =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        #endregion
    }
}
