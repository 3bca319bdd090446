/*
 * Builds the view model for a modal that connects to one remote server over VMware, WMI or SSH,
 * and keeps its busy flag in step with connection callbacks. GetViewModel has to run before any
 * other member because it stores the view model in _viewModel, which the status and error
 * overrides change. The Connect command passes the typed address and chosen protocol to
 * ConnectToRemote. That method picks the credential type, records the protocol on the parent step
 * controller, and asks the target manager to add the target. Cancel cancels a current target, if
 * there is one, and then closes the modal.
 */
using DotNetPLog;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controllers.Modals.Base;
using DpackCollector.Controllers.Modals.ConnectToRemoteServerControllers;
using DpackCollector.Helper;
using DpackCollector.Models.Commands;
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Models.ViewModels.Modals.ConnectToRemoteServerViewModels;
using DpackCollector.Utility.Enums;
using System.Collections.ObjectModel;
using System.Linq;

namespace DpackCollector.Services.Modals.ConnectToRemoteServerViewModels
{
    public class RemoteServerConnectionService : ConnectionServiceBase<RemoteServerConnectionController, RemoteServerConnectionViewModel>
    {
        /// <summary>
        /// Step controller that ConnectToRemote tells which protocol the latest connection attempt
        /// uses.
        /// </summary>
        private SelectServersStepController _parentController;

        public RemoteServerConnectionService(RemoteServerConnectionController controller, SelectServersStepController parentController) : base(controller)
        {
            _parentController = parentController;
        }

        public RemoteServerConnectionViewModel GetViewModel()
        {
            RemoteServerConnectionViewModel viewModel = new RemoteServerConnectionViewModel
            {
                Title = Strings.GetString(Strings.StringIndex.RemoteServerConnectionViewModel_Title),
                ProtocolSelectionLabel = Strings.GetString(Strings.StringIndex.RemoteServerConnectionViewModel_ProtocolSelectionLabel),
                Protocols = new ObservableCollection<ProtocolViewModel>
                {
                    new ProtocolViewModel
                    {
                        TargetProtocol = TargetProtocol.PLOG_ADD_TARGET_VMWARE,
                        RadioButtonLabel = Strings.GetString(Strings.StringIndex.RemoteServerConnectionViewModel_VmwareRadioButtonLabel),
                        AddressTextBoxLabel = Strings.GetString(Strings.StringIndex.RemoteServerConnectionViewModel_VmwareAddressTexBoxLabel),
                        TabIndex = 0,
                        IsSelected = true
                    },
                    new ProtocolViewModel
                    {
                        TargetProtocol = TargetProtocol.PLOG_ADD_TARGET_WMI,
                        RadioButtonLabel = Strings.GetString(Strings.StringIndex.RemoteServerConnectionViewModel_WmiRadioButtonLabel),
                        AddressTextBoxLabel = Strings.GetString(Strings.StringIndex.RemoteServerConnectionViewModel_WmiAddressTexBoxLabel),
                        TabIndex = 1,
                    },
                    new ProtocolViewModel
                    {
                        TargetProtocol = TargetProtocol.PLOG_ADD_TARGET_SSH,
                        RadioButtonLabel = Strings.GetString(Strings.StringIndex.RemoteServerConnectionViewModel_LinuxRadioButtonLabel),
                        AddressTextBoxLabel = Strings.GetString(Strings.StringIndex.RemoteServerConnectionViewModel_LinuxAddressTexBoxLabel),
                        TabIndex = 2,
                    },
                },
                NoteText = Strings.GetString(Strings.StringIndex.RemoteServerConnectionViewModel_NoteText),
                CancelButtonText = Strings.GetString(Strings.StringIndex.GenericButtonText_Close),
                ConnectButtonText = Strings.GetString(Strings.StringIndex.RemoteServerConnectionViewModel_ConnectText)
            };

            // The VMware entry is the only protocol created with IsSelected true, so the address
            // box starts with the VMware address label.
            viewModel.Address.Label = viewModel.Protocols.FirstOrDefault(x => x.IsSelected).AddressTextBoxLabel;

            // Picking a protocol only swaps the address label; the typed address value is kept.
            viewModel.SelectProtocol = new RelayCommand<ProtocolViewModel>(protocol =>
            {
                viewModel.Address.Label = protocol.AddressTextBoxLabel;
            });

            // Connect is enabled only while the address is non-empty; a value of only spaces still
            // counts as non-empty and enables it.
            viewModel.ConnectToServer = new RelayCommand(x => !string.IsNullOrEmpty(viewModel.Address.Value), x =>
            {
                ConnectToRemote(viewModel.Address.Value, viewModel.SelectedProtocol.TargetProtocol);
            });

            viewModel.Cancel = new RelayCommand(x =>
            {
                CancelAddRemote();
            });

            _viewModel = viewModel;

            return viewModel;
        }

        public void ConnectToRemote(string address, TargetProtocol targetProtocol)
        {
            // SSH targets use Linux credentials, while VMware and WMI both use Windows
            // credentials.
            SingeltonBase<CredentialsHelper>.Instance.SetCurrentConnection(targetProtocol == TargetProtocol.PLOG_ADD_TARGET_SSH ? CredentialTypes.LinuxModal : CredentialTypes.WindowsModal, false);

            // CancelAddRemote cancels only a non-null _target, so after this line Cancel just
            // closes the modal unless _target is set again.
            _target = null;
            // The parent is told the protocol before the add request goes out.
            _parentController.CurrentProtocol = targetProtocol;
            _targetManager.AddRemoteTarget(address, targetProtocol, RemoteTargetOptions.NO_FLAGS);
        }

        /// <summary>
        /// The busy flag is cleared for a null target or a PENDING status and set for every other
        /// status. The base class then handles the rest.
        /// </summary>
        public override void UpdateConnectionStatus(Target target, ConnectionStatusType connectionStatusType)
        {
            if (target == null)
            {
                _viewModel.InProgress = false;
            }
            else
            {
                // For example, SUCCESS or FAILED leave InProgress true, and only PENDING makes it
                // false.
                _viewModel.InProgress = connectionStatusType != ConnectionStatusType.PENDING;
            }
            base.UpdateConnectionStatus(target, connectionStatusType);
        }

        /// <summary>
        /// Progress text updates change InProgress only to clear it when there is no target; for a
        /// real target it stays as it was.
        /// </summary>
        public override void UpdateConnectionStatus(Target target, string displayStatus, int progressPercent)
        {
            if (target == null)
            {
                _viewModel.InProgress = false;                
            }
            base.UpdateConnectionStatus(target, displayStatus, progressPercent);            
        }

        /// <summary>
        /// Any error ends the busy state, whether or not a target is given, before the base class
        /// records the error.
        /// </summary>
        public override void SetConnectionError(Target target, string title, string body)
        {
            _viewModel.InProgress = false;            
            base.SetConnectionError(target, title, body);
        }

        /// <summary>
        /// Cancelling the target comes before closing the modal, so a pending attempt is cancelled
        /// even though the dialog goes away.
        /// </summary>
        private void CancelAddRemote()
        {
            if (_target != null)
            {
                _targetManager.CancelTargetConnection(_target);
            }
            _controller.CloseModal();
        }
    }
}
