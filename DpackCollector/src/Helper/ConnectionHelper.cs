/*
 * Holds the shared connection state for a collection run and relays connection events to the
 * IConnectionProvider last registered with SetCurrentConnection. StartConnection creates
 * CurrentTarget from an address and hands control to the current asset type. Disks are then
 * attached to CurrentTarget, and FinalizeCurrentTarget appends it to Targets. While no provider is
 * registered, every event is dropped. ResetConnections restores the starting state and also cleans
 * the target manager's manifest.
 */
using DpackCollector.Controllers.Modals.Interfaces;
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Utility.Enums;
using DotNetPLog;
using System.Collections.Generic;

namespace DpackCollector.Helper
{
    public sealed class ConnectionHelper : SingeltonBase<ConnectionHelper>, IConnection
    {
        public TargetViewModel CurrentTarget { get; private set; }

        public List<TargetViewModel> Targets { get; private set; }

        public bool IgnoreErrors { get; set; }

        /// <summary>
        /// Receives every forwarded callback. SetCurrentConnection replaces it rather than adding
        /// to it, and null means events go nowhere.
        /// </summary>
        private IConnectionProvider _currentConnection;

        private ConnectionHelper()
        {
            IgnoreErrors = false;
        }

        public void SetCurrentConnection(IConnectionProvider currentConnection)
        {
            _currentConnection = currentConnection;
        }

        /// <summary>
        /// Each callback below passes its arguments unchanged to the registered provider and does
        /// nothing when none is set.
        /// </summary>
        public void ConnectionToTargetStarted(Target target)
        {
            if (_currentConnection != null)
            {
                _currentConnection.ConnectionToTargetStarted(target);
            }
        }

        public void ConnectionToTargetCancelled(Target target)
        {
            if (_currentConnection != null)
            {
                _currentConnection.ConnectionToTargetCancelled(target);
            }
        }

        public void ConnectionToTargetCancelled(string targetDisplayName)
        {
            if (_currentConnection != null)
            {
                _currentConnection.ConnectionToTargetCancelled(targetDisplayName);
            }
        }

        public void ConnectionToTargetComplete(Target target)
        {
            if (_currentConnection != null)
            {
                _currentConnection.ConnectionToTargetComplete(target);
            }
        }

        public void ConnectionToTargetFailed(Target target)
        {
            if (_currentConnection != null)
            {
                _currentConnection.ConnectionToTargetFailed(target);
            }
        }

        public void SetTargetCommunicationError(Target target, string title, string body)
        {
            if (_currentConnection != null)
            {
                _currentConnection.SetTargetCommunicationError(target, title, body);
            }
        }

        public void UpdateTargetConnectionProgress(Target target, string display, int progressPercent)
        {
            if (_currentConnection != null)
            {
                _currentConnection.UpdateTargetConnectionProgress(target, display, progressPercent);
            }
        }

        public void SetCurrentTarget(string name)
        {
            // This replaces any previous CurrentTarget, and one that was never finalized is
            // discarded without being added to Targets.
            CurrentTarget = new TargetViewModel(name);
        }

        public void SetCurrentTarget(Target target)
        {
            CurrentTarget = new TargetViewModel(target);
        }

        public void AddDisksAndServersToCurrentTarget(Disk[] disks)
        {
            // A missing target or a null or empty disk array is ignored, so disks passed before
            // SetCurrentTarget are lost.
            if (CurrentTarget == null || disks == null || disks.Length < 1)
            {
                return;
            }
            CurrentTarget.AddDisksAndServers(disks);
        }

        public void FinalizeCurrentTarget()
        {
            if (CurrentTarget == null)
            {
                return;
            }
            // Targets is created on first use and stays null until a target is finalized,
            // including after a reset.
            if (Targets == null)
            {
                Targets = new List<TargetViewModel>();
            }
            // CurrentTarget is not cleared here, so a second call before a new SetCurrentTarget
            // adds the same view model again.
            Targets.Add(CurrentTarget);
        }        

        public void ResetConnections()
        {
            Targets = null;
            CurrentTarget = null;
            _currentConnection = null;
            IgnoreErrors = false;
            TargetManager.Instance.CleanManifest();
        }

        /// <summary>
        /// Start the collection process by creating a new target and starting the connection for the current AssetType
        /// </summary>
        public void StartConnection(string address)
        {
            // The target must exist before the asset type starts connecting, or any disks added
            // during that connection would be dropped by AddDisksAndServersToCurrentTarget.
            SetCurrentTarget(address);
            AppRunner.Settings.CurrentAssetType.StartConnection();
        }
    }
}
