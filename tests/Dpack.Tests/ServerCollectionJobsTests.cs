/*
 * Checks how the collector joins engine output with its helpers and view models, using only code
 * that loads no WPF type. Disks and targets taken from the engine go through ConnectionHelper into
 * a target row and the server-selection step. Credentials are requested through CredentialsHelper,
 * and Active Directory results pass through the search-results view model. The tests run in the
 * engine collection and share the singletons ConnectionHelper, CredentialsHelper and AppRunner.
 * Any test that changes them restores them in a finally block.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using DotNetPLog;
using DpackCollector;
using DpackCollector.Helper;
using DpackCollector.Models.Classes;
using DpackCollector.Models.DataModels;
using DpackCollector.Models.ViewModels;
using DpackCollector.Models.ViewModels.DiscoveryPhaseSteps;
using DpackCollector.Models.ViewModels.Entities;
using DpackCollector.Utility.Classes;
using DpackCollector.Utility.Enums;
using DpackCollector.Utility.Settings;
using DpackCollector.ViewModels.Modals.ConnectViaADViewModels;
using Xunit;

namespace Dpack.Tests
{
    /// <summary>
    /// The server and virtualization collection: the parts of its jobs that load no WPF type,
    /// joined as TargetManager and the step's services join them. In the engine collection,
    /// since they drive the engine or share the collector's singletons.
    /// </summary>
    [Collection("engine")]
    public class ServerCollectionJobsTests
    {
        private readonly EngineDouble _engine;

        public ServerCollectionJobsTests(EngineDouble engine)
        {
            _engine = engine;
            _engine.Reset();
            // Any language will do (the tests read no text); another test class switches them.
            if (Strings.Table == null)
            {
                Strings.Override("en");
            }
        }

        /// <summary>
        /// These libc calls change the environment the native engine reads, for example
        /// PLOG_AD_DIRECTORY below.
        /// </summary>
        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);
        [DllImport("libc")]
        private static extern int unsetenv(string name);

        private static ObservableCollection<DiskViewModel> Rows(params Disk[] disks)
        {
            // Wraps each disk in its own DiskViewModel, keeping the argument order.
            return new ObservableCollection<DiskViewModel>(disks.Select(d => new DiskViewModel { Disk = d }));
        }

        private static Disk NewDisk(Server server, uint id, uint clusterId)
        {
            // The handle 1000 + id gives each id its own handle. Disks with the same ClusterId on
            // different servers are what the step treats as shared.
            var disk = new Disk { Handle = new IntPtr(1000 + id), Id = id, ClusterId = clusterId, Name = "disk" + id, Server = server };
            // Adds the disk to its server's list, so server and disk refer to each other as
            // DotNetPLog's disks do.
            server.Disks.Add(disk);
            return disk;
        }

        /// <summary>
        /// The local system's target and disks, as TargetManager hands them to ConnectionHelper and
        /// the step lists them; DotNetPLog puts the disks under one Server.
        /// </summary>
        [Fact]
        public void LocalSystemBecomesAFinishedTargetAndFillsTheServerList()
        {
            _engine.AddLocalSystemAsTarget();
            // Each Take waits for its own kind, so the order in which the "disks" and "complete"
            // callbacks arrive does not matter.
            Disk[] disks = _engine.Take<Disk[]>("disks");
            Target local = _engine.Take<Tuple<Target, bool>>("complete", c => c.Item1.IsLocalTarget).Item1;

            ConnectionHelper connections = ConnectionHelper.Instance;
            // The current target is set first, its disks are added next, and finalizing then
            // appends a row, which is why the row is read with Last.
            connections.SetCurrentTarget(local);
            connections.AddDisksAndServersToCurrentTarget(disks);
            connections.FinalizeCurrentTarget();
            TargetViewModel row = connections.Targets.Last();
            var step = new SelectServersStepViewModel { ShowTargetList = true, Disks = Rows(disks) };
            string summary = step.CountSummary;

            Server server = disks[0].Server;
            Assert.Equal(disks, server.Disks);
            Assert.All(disks, d => Assert.Same(server, d.Server));
            Assert.Equal(local.Handle, row.Handle);
            Assert.Equal(disks.Length, row.DiskCount);
            Assert.Equal(1, row.ServerCount);
            Assert.True(row.IsIncludedIn(_engine.GetTargets()));
            Assert.Equal(disks.Length, step.LocalDisks.Count);
            Assert.Empty(step.SharedDisks);
            Assert.Equal(disks.Length, step.DiskCount);
            Assert.Equal(0, step.ClusterDiskCount);
            // The single server must count exactly once, as either physical or virtual.
            Assert.Equal(1, step.PhysicalMachinesCount + step.VirtualMachinesCount);
            Assert.Contains(disks.Length.ToString(), summary);
        }

        /// <summary>
        /// Answers with the user name suffixed by the call count, so the first call returns
        /// "admin1". Each answer is a new object, so Same shows that an answer was reused.
        /// </summary>
        private class CountingProvider : ICredentialsProvider
        {
            public int Calls;

            public CredentialsResponseModel GetCredentials(string userName, bool passwordIsCached, string targetDisplayName)
            {
                Calls++;
                return new CredentialsResponseModel { UserName = userName + Calls };
            }
        }

        /// <summary>
        /// Connecting servers by address or from an imported list: the first answer is reused for
        /// later targets only where the provider allows it, or while errors are ignored.
        /// </summary>
        [Fact]
        public void CredentialsAreAskedOnceOnlyWhereReuseIsAllowed()
        {
            CredentialsHelper credentials = CredentialsHelper.Instance;
            var provider = new CountingProvider();
            try
            {
                credentials.ResetConnection();
                credentials.SetCurrentConnection(provider, false);
                CredentialsResponseModel first = credentials.GetCredentials("srv1", "admin", false);
                CredentialsResponseModel second = credentials.GetCredentials("srv2", "admin", false);
                ConnectionHelper.Instance.IgnoreErrors = true;
                CredentialsResponseModel ignoring = credentials.GetCredentials("srv3", "admin", false);
                ConnectionHelper.Instance.IgnoreErrors = false;

                credentials.ResetConnection();
                credentials.SetCurrentConnection(provider, true);
                CredentialsResponseModel asked = credentials.GetCredentials("srv4", "admin", false);
                CredentialsResponseModel reused = credentials.GetCredentials("srv5", "admin", false);

                // Five requests but four provider calls: only srv5 gets no call, receiving the
                // same object that srv4 got.
                Assert.NotSame(first, second);
                Assert.Equal("admin1", first.UserName);
                Assert.Equal(4, provider.Calls);
                Assert.Same(asked, reused);
                Assert.True(credentials.UsePreviousCredentials);
            }
            finally
            {
                // Both singleton settings are reset even when an assertion fails, so later tests
                // start with errors not ignored and no current connection.
                ConnectionHelper.Instance.IgnoreErrors = false;
                credentials.ResetConnection();
            }
        }

        /// <summary>
        /// The Active Directory search results dialog lists the scan sorted by name and writes the
        /// ticks back by index, so the engine connects exactly the chosen servers; a new search
        /// makes DotNetPLog refuse the earlier results.
        /// </summary>
        [Fact]
        public void ActiveDirectoryResultsConnectOnlyTheTickedServers()
        {
            string directory = Path.Combine(_engine.Folder, "servers.txt");
            // Each line gives a server name, an operating system and an address, in the scan order
            // zeta, alpha, mid.
            File.WriteAllLines(directory, new[]
            {
                "zeta, Windows Server 2019, localhost",
                "alpha, Windows Server 2016, localhost",
                "mid, Windows Server 2022, localhost",
            });
            setenv("PLOG_AD_DIRECTORY", directory, 1);
            try
            {
                _engine.ScanActiveDirectory("test.local", null, false, false);
                ActiveDirectoryScanResults scan = _engine.Take<ActiveDirectoryScanResults>("ad scan");
                var results = new ADSearchResultsViewModel(scan);
                // Only alpha is ticked. It is first in the sorted list but second in the scan.
                results.Results.Single(r => r.ServerName == "alpha").IsSelected = true;
                // Ticks are written back by index into the original scan order. That turns alpha's
                // tick into the pattern false, true, false over zeta, alpha, mid.
                ActiveDirectoryScanResults chosen = results.UpdateScanResults();
                _engine.StartAutoConnectToActiveDirectorySystems(chosen);
                ActiveDirectoryScanResults connected = _engine.Take<ActiveDirectoryScanResults>("ad connect");

                Assert.Equal(new[] { "alpha", "mid", "zeta" }, results.Results.Select(r => r.ServerName));
                Assert.Same(scan, chosen);
                Assert.Equal(new[] { false, true, false }, chosen.Servers.Select(s => s.TryToAutoConnectThisServer));
                Assert.Equal(new[] { false, true, false }, connected.Servers.Select(s => s.WasConnectionAttempted));
                Assert.Equal("alpha", connected.Servers[1].ConnectedTarget.Name);

                _engine.ScanActiveDirectory("test.local", null, false, false);
                // The second scan replaces the first, so the earlier results must be refused with
                // InvalidOperationException.
                Assert.Throws<InvalidOperationException>(() => _engine.StartAutoConnectToActiveDirectorySystems(chosen));
                // Waits for the second scan's callback before the finally block unsets
                // PLOG_AD_DIRECTORY.
                _engine.Take<ActiveDirectoryScanResults>("ad scan");
            }
            finally
            {
                unsetenv("PLOG_AD_DIRECTORY");
            }
        }

        /// <summary>
        /// The server list counts each server once (a hypervisor never as virtual), keeps a disk
        /// seen on two servers apart as shared, a target forgets a removed disk, and at 100 servers
        /// the list folds into the compact view.
        /// </summary>
        [Fact]
        public void TargetListCountsServersOnceAndFoldsAtAHundredServers()
        {
            // The hypervisor also has IsVirtual set, but it is expected to count only as a
            // hypervisor. The guest is the single virtual machine.
            var hypervisor = new Server { Id = 1, Name = "hv1", HostsVMs = true, IsVirtual = true, GuestVMCount = 4 };
            var guest = new Server { Id = 2, Name = "vm1", IsVirtual = true };
            // Cluster 22 appears on both servers, so one of its disks is expected to be listed as
            // shared and boot (cluster 11) as local.
            Disk boot = NewDisk(hypervisor, 1, 11), shared = NewDisk(hypervisor, 2, 22), sharedSeenByGuest = NewDisk(guest, 3, 22);
            var step = new SelectServersStepViewModel { ShowTargetList = true, Disks = Rows(boot, shared, sharedSeenByGuest) };
            var target = new TargetViewModel("hv1");
            target.AddDisksAndServers(new[] { boot, shared });
            // Adding two disks and then removing one should leave one disk on one server.
            target.RemoveDisks(new[] { shared });

            string summary = step.CountSummary;

            Assert.Equal(1, step.HypervisorsCount);
            Assert.Equal(1, step.VirtualMachinesCount);
            Assert.Equal(0, step.PhysicalMachinesCount);
            Assert.Equal(4, step.GuestVMCount);
            Assert.Equal(new[] { boot }, step.LocalDisks.Select(d => d.Disk));
            Assert.Equal(new[] { sharedSeenByGuest }, step.SharedDisks.Select(d => d.Disk));
            Assert.Contains("2", summary);
            Assert.Contains("3", summary);
            Assert.Equal(1, target.DiskCount);
            Assert.Equal(1, target.ServerCount);
            Assert.True(step.ShowTargetList);

            // Builds 100 servers with one disk each and unique cluster ids, so all 100 disks stay
            // local. Reaching 100 servers should switch to the compact view.
            var many = Enumerable.Range(1, 100).Select(i => NewDisk(new Server { Id = (uint)(100 + i), Name = "srv" + i }, (uint)(100 + i), (uint)(100 + i))).ToArray();
            step.Disks = Rows(many);
            summary = step.CountSummary;

            Assert.False(step.ShowTargetList);
            Assert.True(step.ShowCompactView);
            Assert.Equal(100, step.LocalDisks.Count);
        }

        /// <summary>
        /// The run view's progress follows the clock against the chosen duration.
        /// </summary>
        [Fact]
        public void RunProgressFollowsTheClockAgainstTheDuration()
        {
            CollectorSettings before = AppRunner.Settings;
            try
            {
                AppRunner.Settings = new CollectorSettings { Duration = TimeSpan.FromMinutes(60) };
                // With a 60-minute duration and a start 45 minutes ago, progress is 45 / 60 = 75%
                // with 15 minutes left. The ranges allow for time passing while the test runs.
                AppRunner.StartTime = DateTime.Now - TimeSpan.FromMinutes(45);
                var run = new CollectorRunViewModel { TimeRemaining = new Field<TimeSpan>() };
                run.UpdateProgressAndTimeRemaining();

                Assert.InRange(run.ProgressComplete, 74.9, 75.1);
                Assert.InRange(run.TimeRemaining.Value, TimeSpan.FromMinutes(14.9), TimeSpan.FromMinutes(15));

                // Starting 61 minutes ago overruns the 60-minute duration, and progress is
                // expected to stop at 100 rather than 101.7.
                AppRunner.StartTime = DateTime.Now - TimeSpan.FromMinutes(61);
                var late = new CollectorRunViewModel { TimeRemaining = new Field<TimeSpan>() };
                late.UpdateProgressAndTimeRemaining();

                Assert.Equal(100.0, late.ProgressComplete);
            }
            finally
            {
                AppRunner.Settings = before;
            }
        }

        /// <summary>
        /// The pre-configured list's target types, in any case, map to the engine's
        /// protocol and to a local or remote connection; an unknown type is neither.
        /// </summary>
        [Fact]
        public void PreConfiguredTargetTypesMapToProtocolAndConnection()
        {
            // Type names are matched in any case: local and windows map to WMI, linux and ssh to
            // SSH, and vcenter to VMware. Only "Local" gives a LOCAL connection.
            var expected = new[]
            {
                Tuple.Create("Local", TargetProtocol.PLOG_ADD_TARGET_WMI, ConnectionType.LOCAL),
                Tuple.Create("windows", TargetProtocol.PLOG_ADD_TARGET_WMI, ConnectionType.REMOTE),
                Tuple.Create("LINUX", TargetProtocol.PLOG_ADD_TARGET_SSH, ConnectionType.REMOTE),
                Tuple.Create("Ssh", TargetProtocol.PLOG_ADD_TARGET_SSH, ConnectionType.REMOTE),
                Tuple.Create("vcenter", TargetProtocol.PLOG_ADD_TARGET_VMWARE, ConnectionType.REMOTE),
            };
            XmlTargetType type;

            foreach (var e in expected)
            {
                Assert.True(XmlTargetTypeHelper.TryParse(e.Item1, out type), e.Item1);
                Assert.Equal(e.Item2, XmlTargetTypeHelper.GetProtocol(type));
                Assert.Equal(e.Item3, XmlTargetTypeHelper.GetConnectionType(type));
            }
            // "hyperv" does not parse, and whatever TryParse leaves in type is expected to map to
            // UNKNOWN.
            Assert.False(XmlTargetTypeHelper.TryParse("hyperv", out type));
            Assert.Equal(ConnectionType.UNKNOWN, XmlTargetTypeHelper.GetConnectionType(type));
        }
    }
}
