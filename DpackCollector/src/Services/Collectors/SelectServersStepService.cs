/*
 * Backs the server-selection step: it builds the step's view model with localized labels and
 * commands, and most commands hand off to the step controller to start the local, remote, Active
 * Directory or import flows. Disks found by those flows come back through UpdateDisks or
 * UpdateDisksFromConfig. These merge the new disks by handle with the ones already known, wrap
 * each new disk in a DiskViewModel with its protocol and connection type, and push the combined
 * set to the controller's Disks. Selection is held in DiskViewModel.IsSelected and
 * ServerViewModel.IsSelected. Removal acts on a flagged server first, then on a flagged disk, and
 * strips the removed disks from each ConnectionHelper target and from _targetManager. StartCapture
 * writes the chosen duration into AppRunner.Settings and begins collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using DotNetPLog;
using DpackCollector.Controllers.Collectors;
using DpackCollector.Controls.Collectors;
using DpackCollector.Helper;
using DpackCollector.Models.ViewModels.DiscoveryPhaseSteps;
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Models.Commands;
using DpackCollector.Services.Modals.Base;
using DpackCollector.Utility.Enums;

namespace DpackCollector.Services.Collectors
{
    /// <summary>
    /// This is the **page** that we allow the user to create a list of local and remote servers our host program will target for a collection copy
    /// </summary>
    public class SelectServersStepService :
        BaseModalService
    {
        /// <summary>
        /// Receives the user's requests to start each connection flow and, through AddDisks, the
        /// merged list of discovered disks.
        /// </summary>
        private SelectServersStepController _stepController;
        
        /// <summary>
        /// Shared singleton connection helper whose Targets must lose the same disks that are
        /// removed from the view model.
        /// </summary>
        private ConnectionHelper ConnectionInstance
        {
            get { return SingeltonBase<ConnectionHelper>.Instance; }
        }

        /// <summary>
        /// Gives _targetManager the same controller instance that this service uses.
        /// </summary>
        public SelectServersStepService(SelectServersStepController stepController)
        {
            this._stepController = stepController;
            this._targetManager.SelectServersStepController = stepController;
        }

        /// <summary>
        /// Every counter starts at zero and the target list starts visible. The commands below
        /// capture this viewModel instance, so their CanExecute checks read its Disks as they are
        /// at that moment.
        /// </summary>
        public SelectServersStepViewModel GetViewModel()
        {
            SelectServersStepViewModel viewModel = new SelectServersStepViewModel()
            {
                Title = Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_Title),
                AddRemoteServerButtonText =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_AddRemoteServerButtonText),
                AddLocalSystemButtonText =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_AddLocalSystemButtonText),
                SearchADButtonText =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_SearchADButtonText),
                ImportServerListText =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_ImportServerListButtonText),
                ServerDiskColumnHeader =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_ServerDiskColumnHeader),
                ServerTypeColumnHeader =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_ServerTypeColumnHeader),
                OperatingSystemColumnHeader =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_OperatingSystemColumnHeader),
                CpuCountColumnHeader =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_CpuCountColumnHeader),
                LocalDiskGroupText =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_LocalDiskGroupText),
                SharedDiskGroupText =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_SharedDiskGroupText),
                NoTargetsText =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_NoTargetsText),
                RemoveButtonText =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_RemoveButtonText),
                BackButtonText =
                    Strings.GetString(Strings.StringIndex.GenericButtonText_Back),
                DurationDropDownLabel =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_DurationDropdown_Label),
                StartCaptureButtonText =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_StartCaptureButtonText),
                ShowTargetList = true,
                PhysicalMachinesText =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_PhysicalMachines),
                PhysicalMachinesCount = 0,
                HypervisorsText = Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_Hypervisors),
                HypervisorsCount = 0,
                VirtualMachinesText =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_VirtualMachines),
                VirtualMachinesCount = 0,
                GuestVMText =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_GuestVM),
                GuestVMCount = 0,
                DiskText = Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_Disks),
                DiskCount = 0,
                ClusterDiskText =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_ClusterDisks),
                ClusterDiskCount = 0,
                TargetCountSelected =
                    Strings.GetString(Strings.StringIndex.SelectServersStepViewModel_CompactTargetAmountDisplay)
            };

            // Adding the local system is enabled only while no listed disk has a LOCAL connection
            // type, which allows at most one local system in the list.
            viewModel.AddLocalSystem = new RelayCommand(
                x =>
                {
                    return !HasLocalSystemBeenAdded(viewModel.Disks);
                }
                , x =>
                {
                    AddLocalSystem();         
                }
            );
            
            viewModel.StartAddRemoteSystemModalProcess = new RelayCommand(
                x =>
                {
                    _stepController.InitializeRemoteServerConnectionProcess();
                }
            );
            
            viewModel.StartActiveDirectorySearchProcess = new RelayCommand(
                x =>
                {
                    _stepController.InitializeADScanConfiguration();
                }
            );
            
            viewModel.StartImportServerListProcess = new RelayCommand(
                x => { _stepController.InitializeImportServerList(); }
            );
            
            // Both delegates receive the group header object from the grouped disk list, and the
            // server is read from the group's first disk. The command is enabled only when some
            // listed disk points to that server.
            viewModel.SelectServer = new RelayCommand<object>(
                x =>
                {
                    return ServerExistsInDataContext(viewModel, GetServerFromCollectionViewGroupItem(x));
                }, x =>
                {
                    SelectServer(viewModel, GetServerFromCollectionViewGroupItem(x));
                }
            );
            
            // Selecting a disk makes it the only selected item.
            viewModel.SelectDisk = new RelayCommand<DiskViewModel>(
                delegate(DiskViewModel model)
                {
                    SelectDisk(viewModel, model);
                }
            );
            
            // Capture is enabled once at least one disk is listed.
            viewModel.StartCapture = new RelayCommand(
                x => { return viewModel.Disks != null && viewModel.Disks.Count > 0; }
                , x =>
                {
                    this.StartCapture(viewModel);
                }
            );
            
            // Removal is enabled when either a disk or a server is flagged as selected.
            viewModel.RemoveDisks = new RelayCommand(
                x =>
                {
                    return FoundSelectedItem(viewModel);
                }
                , x =>
                {
                    RemoveSelectedItem(viewModel);
                }
            );
            
            viewModel.GoBack = new RelayCommand(x => { _stepController.GoBack(); });
            return viewModel;
        }
        
        /// <summary>
        /// Passes the Active Directory scan results to _targetManager, which connects to those
        /// systems without further input from the user.
        /// </summary>
        public void BeginConnectingToServers(ActiveDirectoryScanResults scanResults)
        {
            _targetManager.StartAutoConnectToActiveDirectorySystems(scanResults);
        }
        
        /// <summary>
        /// Returns without change when the panel is missing or its DataContext is not the step view
        /// model. Otherwise it rebuilds the view model's Disks as the union of the current disks
        /// and the new ones.
        /// </summary>
        public void UpdateDisks(SelectServersStepControl stepPanel, Disk[] disks, TargetProtocol? protocol,
            ConnectionType connectionType)
        {
            if (stepPanel == null
                || stepPanel.DataContext == null
                || !(stepPanel.DataContext is SelectServersStepViewModel)
               )
            {
                return;
            }

            SelectServersStepViewModel selectServerModel = (SelectServersStepViewModel) stepPanel.DataContext;
            
            //Gets the current snapshot of disks.
            Dictionary<IntPtr, DiskViewModel> diskViewModelDictionary = new Dictionary<IntPtr, DiskViewModel>();

            // The current disks are keyed by Disk.Handle, so a disk that is reported again keeps
            // its existing view model, protocol and selection. The dictionary stays empty when no
            // listed disk has a Disk.
            if (selectServerModel != null)
            {
                if (selectServerModel.Disks != null && selectServerModel.Disks.Count > 0)
                {
                    IEnumerable<DiskViewModel> existingDisks =
                        selectServerModel.Disks.Where(x => x.Disk != null);
                    if (existingDisks != null && existingDisks.Count() > 0)
                    {
                        diskViewModelDictionary =
                            selectServerModel.Disks.ToDictionary(x => x.Disk.Handle,
                                x => x);
                    }
                }
            }

            //Add new found disks to snapshot
            Dictionary<IntPtr, DiskViewModel> updatedDiskViewModelDictionary =
                AddDisks(diskViewModelDictionary, disks, protocol, connectionType);

            //Create observable collection using the combined dictionaries and assign back to control
            selectServerModel.Disks = new ObservableCollection<DiskViewModel>(
                updatedDiskViewModelDictionary.Select(x => x.Value)
            );
        }

        /// <summary>
        /// Uses the same merge as UpdateDisks, but it collects into AppRunner.DisksViaConfig and
        /// marks each new disk with ConnectionType.UNKNOWN. A null or empty array leaves everything
        /// unchanged.
        /// </summary>
        public void UpdateDisksFromConfig(Disk[] disks, TargetProtocol? protocol)
        {
            if (disks == null || disks.Length < 1)
            {
                return;
            }

            // Creates the shared dictionary on first use so that AddDisks always receives an
            // instance it can add to.
            if (AppRunner.DisksViaConfig == null)
            {
                AppRunner.DisksViaConfig = new Dictionary<IntPtr, DiskViewModel>();
            }

            AppRunner.DisksViaConfig =
                AddDisks(AppRunner.DisksViaConfig,
                    disks, protocol, ConnectionType.UNKNOWN);
        }

        /// <summary>
        /// Returns one ServerViewModel per distinct server name. The ServerViewModel of the first
        /// disk seen for each name is kept. For example, disks A1 and A2 on server "A" and disk B1
        /// on "B" give two entries, with A's taken from A1. The method returns null, not an empty
        /// array, when there is nothing to return.
        /// </summary>
        public ServerViewModel[] GetServers(IEnumerable<DiskViewModel> diskModels)
        {
            if (diskModels == null || diskModels.Count() < 1)
            {
                return null;
            }

            IEnumerable<DiskViewModel> filteredModels =
                diskModels.Where(x => x.Disk != null && x.Disk.Server != null);

            //should really never appear
            if (filteredModels == null || filteredModels.Count() < 1)
            {
                return null;
            }
            
            Dictionary<string, ServerViewModel> serverModels = new Dictionary<string, ServerViewModel>();
            
            // Duplicate names are skipped here, not overwritten, so the order in which disks are
            // enumerated decides which view model represents a server.
            filteredModels.ToList().ForEach(delegate(DiskViewModel x)
            {
                if (!serverModels.ContainsKey(x.ServerViewModel.Server.Name))
                {
                    serverModels.Add(x.ServerViewModel.Server.Name, x.ServerViewModel);
                }
            });

            if (serverModels.Count <= 0)
            {
                return null;
            }
            
            return serverModels.Select(x => x.Value).ToArray();
        }

        /// <summary>
        /// Sets the option to user to select the length of time to run the capture. 
        /// </summary>
        /// <param name="viewModel"></param>
        public void SetDurationOptions(SelectServersStepViewModel viewModel)
        {
            if (viewModel == null)
            {
                return;
            }

            // The list always holds 10 minutes and 4, 8, 12 and 24 hours. Longer options are added
            // only in UploadNow mode.
            List<KeyValuePair<TimeSpan, string>> DurationOptions = new List<KeyValuePair<TimeSpan, string>>();

            string shortTimeDisplayValue = Strings.GetString(Strings.StringIndex.DurationLabel_Minutes);
            DurationOptions.Add(new KeyValuePair<TimeSpan, string>(new TimeSpan(0, 10, 0),
                string.Format(shortTimeDisplayValue, 10)));

            string hourDisplayValue = Strings.GetString(Strings.StringIndex.DurationLabel_Hours);
            foreach (int hourOption in new int[] { 4, 8, 12, 24 })
            {
                TimeSpan optionTimeSpan = new TimeSpan(hourOption, 0, 0);
                DurationOptions.Add(new KeyValuePair<TimeSpan, string>(optionTimeSpan,
                    string.Format(hourDisplayValue, hourOption)));
            }

            // if the setting indicates upload now, then build out 7 days of 24 hour slots.
            if (AppRunner.Settings.OutputOption == CollectorRunOutputOptions.UploadNow)
            {
                string daysDisplayValue = Strings.GetString(Strings.StringIndex.DurationLabel_Days);

                // i from 2 to 7 gives options of 48 to 168 hours, labeled in days.
                for (int i = 2; i <= 7; i++)
                {
                    TimeSpan optionTimeSpan = new TimeSpan(i * 24, 0, 0);
                    DurationOptions.Add(new KeyValuePair<TimeSpan, string>(optionTimeSpan,
                        string.Format(daysDisplayValue, i)));
                }
            }

            //if the settings indicate upload now and the length of the coleltion is greater than 24h, 
            //the selection dropdown should be read from settings.
            int selectedMinutes = (24 * 60);
            // The default is 1440 minutes, which is 24 hours. A previous nonzero choice is kept
            // under UploadNow, or when it is under 24 hours. Otherwise, a 48-hour choice made
            // under UploadNow falls back to 24 hours, because the shorter list has no 48-hour
            // entry.
            if (viewModel.SelectedDuration !=
                null && viewModel.SelectedDuration.TotalHours != 0d)
            {
                if (AppRunner.Settings.OutputOption == CollectorRunOutputOptions.UploadNow ||
                    viewModel.SelectedDuration.TotalHours < 24)
                {
                    selectedMinutes = (int) viewModel.SelectedDuration.TotalMinutes;
                }
            }

            //update the view model items
            viewModel.DurationOptions =
                new ObservableCollection<KeyValuePair<TimeSpan, string>>(DurationOptions.ToList());
            // When no option matches, FirstOrDefault returns a default pair whose Key is
            // TimeSpan.Zero. For example, a previous choice of 90 minutes passes the check above
            // but matches no entry, so the result is zero.
            viewModel.SelectedDuration = viewModel.DurationOptions.FirstOrDefault(x =>
                x.Key.TotalMinutes == selectedMinutes).Key;
        }

        /// <summary>
        /// Copies the duration into the shared settings first, then starts collection on the
        /// current asset type.
        /// </summary>
        private void StartCapture(SelectServersStepViewModel viewModel)
        {
            AppRunner.Settings.Duration = viewModel.SelectedDuration;
            AppRunner.Settings.CurrentAssetType.BeginCollection();
        }
        
        private bool HasLocalSystemBeenAdded(ObservableCollection<DiskViewModel> disks)
        {
            /*
             * Iterate through any existing disks, and determine if local system has been added.
             * this is an optimization to only allow one local system to be added to the disk column
             * 
             */
            if (disks == null || disks.Count() < 1)
            {
                return false;
            }

            // ConnectionType comes from the value AddDisks stamped on the disk's ServerViewModel.
            return disks.FirstOrDefault(x =>
                       x.ServerViewModel.ConnectionType == ConnectionType.LOCAL) != null;
        }

        /// <summary>
        /// Only starts the controller's local connection flow. The disks themselves arrive later
        /// through UpdateDisks.
        /// </summary>
        private void AddLocalSystem()
        {
            _stepController.InitializeLocalSystemConnectionProcess();
        }

        /// <summary>
        /// Clears every disk flag and server flag before flagging the clicked disk, so at most one
        /// disk is selected afterwards.
        /// </summary>
        private void SelectDisk(SelectServersStepViewModel model, DiskViewModel selectedDisk)
        {
            //Clear all existing disk selections
            if (model == null || model.Disks == null || model.Disks.Count < 1)
            {
                return;
            }
            ClearSelectedItems(model.Disks);
            
            selectedDisk.IsSelected = true;
        }

        /// <summary>
        /// Flags the server, then also flags that server's disks that appear in LocalDisks. Shared
        /// disks stay unflagged, so removing the selection targets the server as a whole.
        /// </summary>
        private void SelectServer(SelectServersStepViewModel model, Server selectedServer)
        {
            if (model == null || model.Disks == null || model.Disks.Count < 1)
            {
                return;
            }
            
            //Clear all existing disk selections
            ClearSelectedItems(model.Disks);
            
            //Get the viewmodels
            ObservableCollection<DiskViewModel> disks = model.Disks;
            // Each disk carries its own ServerViewModel, so this sequence can hold the same server
            // more than once. FirstOrDefault below picks the first match.
            IEnumerable<ServerViewModel> serverModels = disks.Select(x => x.ServerViewModel);
            if (serverModels == null || serverModels.Count() < 1)
            {
                return;
            }
            
            //Find and flag the selected server
            ServerViewModel selectedServerModel =
                serverModels.FirstOrDefault(x => x.Server == selectedServer);
            // A server that is no longer in the list leaves every flag cleared.
            if (selectedServerModel == null)
            {
                return;
            }
            // Replaces the collection with a new instance so that bindings on Disks pick up the
            // changed flags.
            selectedServerModel.IsSelected = true;
            
            //force a refresh
            model.Disks = new ObservableCollection<DiskViewModel>(disks);
            disks = model.Disks;
            
            //Flag all disks associated with server
            if (model.LocalDisks == null || model.LocalDisks.Count < 1)
            {
                return;
            }
            IEnumerable<UInt32> localDiskIds = model.LocalDisks.Select(x => x.Disk.Id);

            foreach (DiskViewModel disk in disks)
            {
                // Matching uses Server.Id and Disk.Id rather than object identity, so it still
                // works on the rebuilt collection.
                if (disk.ServerViewModel.Server.Id == selectedServer.Id && localDiskIds.Contains(disk.Disk.Id))
                {
                    disk.IsSelected = true;
                }
            }
            
            
            //force a refresh
            model.Disks = new ObservableCollection<DiskViewModel>(disks);
        }

        /// <summary>
        /// Returns false for an empty list. Otherwise it returns true when any disk's Server is ==
        /// the given server, compared with the == operator.
        /// </summary>
        private bool ServerExistsInDataContext(SelectServersStepViewModel viewModel, Server server)
        {
            if (viewModel == null || viewModel.Disks == null || viewModel.Disks.Count < 1)
            {
                return false;
            }

            //find all disk models that has a pointer/reference to server model
            IEnumerable<DiskViewModel> diskModels =
                viewModel.Disks.Where(x => x.Disk != null && x.Disk.Server != null);
            if (diskModels == null || diskModels.Count() < 1)
            {
                return false;
            }

            //find if viewmodel has refernce to selected server
            return viewModel.Disks.FirstOrDefault(model =>
                       model.Disk != null && model.Disk.Server != null && model.Disk.Server == server) != null;
        }
        
        // Takes existing disks, updates the dictoinary, and then sets the value back to the controller, for its collection.
        private Dictionary<IntPtr, DiskViewModel> AddDisks(Dictionary<IntPtr, DiskViewModel> existingDisks,
            Disk[] disks, TargetProtocol? protocol, ConnectionType connectionType)
        {
            // Only handles that are not yet present are added. Disks already in the dictionary
            // keep their earlier protocol and connection type even when a later call passes
            // different values.
            foreach (Disk disk in disks)
            {
                if (!existingDisks.ContainsKey(disk.Handle))
                {
                    DiskViewModel model = new DiskViewModel
                    {
                        Disk = disk
                    };

                    // Uses the ServerViewModel that DiskViewModel may already hold for its disk,
                    // and creates one only when that is null, so protocol and connection type
                    // always have somewhere to go.
                    if (model.ServerViewModel == null)
                    {
                        model.ServerViewModel = new ServerViewModel();
                    }

                    model.ServerViewModel.Protocol = protocol;
                    model.ServerViewModel.ConnectionType = connectionType;

                    existingDisks.Add(disk.Handle, model);
                }
            }
            
            //Ensure these disks, the combined datasets, are copied back up to our controller.
            _stepController.Disks = from disk in existingDisks
                select disk.Value;
            

            // Returns the same dictionary instance it was given, now with the additions. The
            // controller's Disks was set to a deferred LINQ query over this dictionary, so it sees
            // later additions to it whenever it enumerates.
            return existingDisks;
        }

        /// <summary>
        /// Removes a flagged server together with all its disks first. If the list afterwards still
        /// has a flagged disk, that disk is removed too.
        /// </summary>
        private void RemoveSelectedItem(SelectServersStepViewModel viewModel)
        {
            if (viewModel == null || viewModel.Disks == null || viewModel.Disks.Count < 1)
            {
                return;
            }

            /*
             * Fields that can be removed.
             * 
             * Server/Disks
             */
            viewModel.Disks = RemoveServer(viewModel.Disks);

            //the above didn't Find a server to remove, so try to find selected shared system
            DiskViewModel selectedDisk = viewModel.Disks.FirstOrDefault(x => x.IsSelected);

            if (selectedDisk != null)
            {
                viewModel.Disks = RemoveDisk(viewModel.Disks, selectedDisk);
            }
        }

        /// <summary>
        /// Runs only when it is given a list and a disk that is still flagged. Otherwise it returns
        /// a new, empty collection.
        /// </summary>
        private ObservableCollection<DiskViewModel> RemoveDisk(ObservableCollection<DiskViewModel> disks,
            DiskViewModel selectedDisk)
        {
            if (disks == null || disks.Count < 1 || selectedDisk == null || !selectedDisk.IsSelected)
            {
                return new ObservableCollection<DiskViewModel>();
            }

            // The disk leaves three places: the view model list, every ConnectionHelper target,
            // and _targetManager. It is wrapped in a one-element array because both removal calls
            // take arrays.
            disks.Remove(selectedDisk);
            
            //Get normalized target, in this case it's the disk we're removing
            Disk[] diskParent = {selectedDisk.Disk};

            //update global connection targets
            ConnectionInstance.Targets.ForEach(x => { x.RemoveDisks(diskParent); });
            
            //update target manager targets
            _targetManager.RemoveDisks(diskParent);

            //force a refresh
            return new ObservableCollection<DiskViewModel>(disks);
        }

        /// <summary>
        /// Finds the first disk whose server is flagged and removes every disk with the same
        /// Server.Id. For example, if server 7 owns d1, d2 and d3, all three are taken out of
        /// _targetManager, out of each connection target and out of the list. When no server is
        /// flagged, the original collection instance is returned unchanged.
        /// </summary>
        private ObservableCollection<DiskViewModel> RemoveServer(ObservableCollection<DiskViewModel> disks)
        {
            if (disks == null || disks.Count < 1)
            {
                return disks;
            }

            //Lets figure out if one of the servers is selected for removing
            DiskViewModel selectedDisk = disks.FirstOrDefault(x => x.ServerViewModel.IsSelected);

            if (selectedDisk == null)
            {
                //Didn't find a selected server, so lets just return what the user choose previously
                return disks;
            }

            // Ids are compared instead of object references because each disk holds its own
            // ServerViewModel.
            uint selectedServerId = selectedDisk.Disk.Server.Id;

            //find all models that have a reference to the same server model.
            List<DiskViewModel> removeableModels =
                disks.Where(x => x.Disk.Server.Id == selectedServerId).ToList();

            //if we have series of models to remove, then remove it from the view model, 
            //and additionally remove it from the connection handler.
            if (removeableModels != null && removeableModels.Count > 0)
            {
                //Get normalized targets, in this case it's the disks we're removing
                Disk[] diskParents =
                    removeableModels.Select(x => x.Disk).ToArray();

                //update targetManager targets
                _targetManager.RemoveDisks(diskParents);

                //update global connection targets
                ConnectionInstance.Targets.ForEach(x => { x.RemoveDisks(diskParents); });
            }

            //iterate through models & remove it from view model
            foreach (DiskViewModel removeableModel in removeableModels)
            {
                // Removal from the list comes after the connection targets are updated, and it
                // mutates the collection passed in before a new one is built from it.
                disks.Remove(removeableModel);
            }

            //force a refresh
            return new ObservableCollection<DiskViewModel>(disks);
        }

        /// <summary>
        /// The server is taken from the group's first DiskViewModel. The method returns null when
        /// the parameter is not a CollectionViewGroup, is empty, or starts with some other type,
        /// and both server commands receive that null.
        /// </summary>
        private Server GetServerFromCollectionViewGroupItem(object parameter)
        {
            //The parameter should be some parent item for the group
            if (parameter == null || !(parameter is CollectionViewGroup))
            {
                return null;
            }

            CollectionViewGroup groupItem = (CollectionViewGroup) parameter;

            if (groupItem == null || groupItem.Items == null || groupItem.Items.Count < 1 || !(groupItem.Items[0] is DiskViewModel))
            {
                return null;
            }

            //gets the first disk item, which will have reference to the server item
            DiskViewModel diskModel = (DiskViewModel) groupItem.Items[0];
            if (diskModel == null)
            {
                return null;
            }

            return diskModel.Disk.Server;
        }

        /// <summary>
        /// Resets both the disk flag and its server's flag. Every selection starts from here, which
        /// keeps server selection and disk selection from mixing.
        /// </summary>
        private void ClearSelectedItems(ObservableCollection<DiskViewModel> disks)
        {
            if (disks == null || disks.Count < 1)
            {
                return;
            }

            foreach (var diskItem in disks)
            {
                diskItem.IsSelected = false;
                diskItem.ServerViewModel.IsSelected = false;
            }
        }

        /// <summary>
        /// Returns true as soon as a flagged disk is found. Otherwise it checks whether any disk's
        /// ServerViewModel is flagged, which matches the two paths that RemoveSelectedItem handles.
        /// </summary>
        private bool FoundSelectedItem(SelectServersStepViewModel viewModel)
        {
            if (viewModel == null || viewModel.Disks == null || viewModel.Disks.Count < 1)
            {
                return false;
            }

            //checks disks
            DiskViewModel selectedDisk = viewModel.Disks.FirstOrDefault(x => x.IsSelected);
            if (selectedDisk != null)
            {
                return true;
            }

            //checks disks via server
            IEnumerable<ServerViewModel> serverModels =
                viewModel.Disks.Select(x => x.ServerViewModel);
            if (serverModels == null || serverModels.Count() < 1)
            {
                return false;
            }

            ServerViewModel selectedServer =
                serverModels.FirstOrDefault(x => x.IsSelected);

            if (selectedServer == null)
            {
                return false;
            }

            return true;
        }
    }
}
