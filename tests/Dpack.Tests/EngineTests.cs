/*
 * Runs the real engine through a DotNetPLog subclass that records its callbacks. Each callback is
 * stored as a kind string with a payload in one list that is guarded by a lock. Tests call engine
 * methods and then use Take to block until the matching callback arrives, or fail after 30
 * seconds. Environment variables that the native code reads are set through libc. The xUnit
 * collection fixture shares one EngineDouble across all test classes in the "engine" collection.
 * Each test class constructor calls Reset, so one test never sees another test's leftover events.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using DotNetPLog;
using DpackCollector.Utility.Enums;
using DpackCollector.Utility.Settings;
using Xunit;

namespace Dpack.Tests
{
    /// <summary>
    /// A DotNetPLog that records the engine's callbacks (TargetManager's own need WPF). The engine
    /// is process-global, so one instance serves all engine tests, which run in one collection.
    /// </summary>
    public class EngineDouble : DotNetPLog.DotNetPLog, IDisposable
    {
        /// <summary>
        /// A fresh temporary directory is used as the engine's working directory. Replayed reads
        /// the saved configuration from this folder, and Dispose deletes it.
        /// </summary>
        public readonly string Folder = Directory.CreateTempSubdirectory("engine").FullName;
        /// <summary>
        /// Each entry holds a callback kind and its payload, in the order the callbacks arrived.
        /// The list is also the monitor that Take waits on and Add pulses.
        /// </summary>
        private readonly List<KeyValuePair<string, object>> _events = new List<KeyValuePair<string, object>>();
        /// <summary>
        /// Gains one entry on every Reinitialize call, and nothing is ever removed from it while
        /// the double lives.
        /// </summary>
        private readonly List<object> _previousCallbacks = new List<object>();

        public EngineDouble()
        {
            // The working directory is set before the engine is initialized on the next line.
            SetTheWorkingDirectory(Folder);
            InitializeTargetManager(CommandLineOptions.NONE, null, null);
        }

        /// <summary>
        /// The copy keeps the previous callbacks alive: the engine may still be returning from one.
        /// </summary>
        public void Reinitialize(CommandLineOptions flags)
        {
            // MemberwiseClone makes a shallow copy, so the kept clone shares _events and Folder
            // with this instance.
            _previousCallbacks.Add(MemberwiseClone());
            InitializeTargetManager(flags, null, null);
        }

        public void Reset()
        {
            lock (_events) { _events.Clear(); }
            // Events are cleared first, so a callback from an earlier test cannot satisfy a Take
            // in the current one.
            ResetTargetsForNewLiveOpticsAssetSelection();
        }

        public void Dispose()
        {
            // xUnit disposes a collection fixture once, after every test in the collection has
            // run. That is when this recursive delete removes everything the tests wrote.
            Directory.Delete(Folder, true);
        }

        /// <summary>
        /// Takes the first recorded callback of that kind that matches, waiting for it if needed.
        /// </summary>
        public T Take<T>(string kind, Func<T, bool> match = null)
        {
            // The deadline is fixed once, so repeated wake-ups do not extend the total wait beyond
            // 30 seconds.
            DateTime deadline = DateTime.UtcNow.AddSeconds(30);
            lock (_events)
            {
                while (true)
                {
                    // Scans from oldest to newest and applies match only to entries of the
                    // requested kind. Casting the payload to the wrong T throws
                    // InvalidCastException.
                    int i = _events.FindIndex(e => e.Key == kind && (match == null || match((T)e.Value)));
                    if (i >= 0)
                    {
                        T found = (T)_events[i].Value;
                        // Removing the entry means each recorded callback satisfies only one Take.
                        // Two Takes of the same kind need two callbacks.
                        _events.RemoveAt(i);
                        return found;
                    }
                    TimeSpan left = deadline - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero) { throw new TimeoutException("no " + kind); }
                    // Wait releases the lock so Add can append, then returns on a pulse or when
                    // the time left runs out. The loop then scans again.
                    Monitor.Wait(_events, left);
                }
            }
        }

        private void Add(string kind, object data)
        {
            lock (_events)
            {
                _events.Add(new KeyValuePair<string, object>(kind, data));
                // PulseAll wakes every waiting Take. Each one rescans with its own kind and match,
                // and any that find nothing go back to waiting.
                Monitor.PulseAll(_events);
            }
        }

        /// <summary>
        /// Most callbacks are only recorded. Prompts get fixed answers: NO to running a previous
        /// configuration, CONTINUE to quit prompts, CANCEL to sudo, Active Directory and cluster
        /// prompts, and null for a new temp folder.
        /// </summary>
        protected override void OnUnhandledException() { Add("unhandled", null); }
        protected override void OnDisksDiscovered(Disk[] disks) { Add("disks", disks); }
        protected override void OnTargetProgressReport(TargetProgressReport report) { Add("report", report); }
        protected override void OnTargetManagerFatalError(TargetManagerErrorType errorType, string title, string body) { Add("fatal", body); }
        protected override MessageBoxPromptResult OnRunFromPreviouslyInstalledConfig() { return MessageBoxPromptResult.NO; }
        protected override MessageBoxPromptResultQuitContinue OnPromptToReallyQuitWhenCancelledErrantTargetInRunFromList() { return MessageBoxPromptResultQuitContinue.CONTINUE; }
        protected override MessageBoxPromptResultQuitContinue OnPromptToReallyQuitWhenCancelledErrantTarget() { return MessageBoxPromptResultQuitContinue.CONTINUE; }
        protected override void OnConnectingToTarget(Target target) { }
        /// <summary>
        /// The target and the error flag are stored together, so Completed can match on the target
        /// and still return the flag.
        /// </summary>
        protected override void OnConnectingToTargetComplete(Target target, bool isError) { Add("complete", Tuple.Create(target, isError)); }
        protected override void OnConnectingToTargetCancelled(Target target) { Add("cancelled", target); }
        protected override void OnConnectingToTargetProgressUpdate(Target target, string display, int stage, int total) { }
        protected override MessageBoxPromptResult OnPromptUserForSudoPassword(string targetDisplayName, bool isSudoPasswordCached) { return MessageBoxPromptResult.CANCEL; }
        protected override void OnCommunicationErrorDuringCollectorRun(Target target) { }
        protected override bool OnVmwareTargetRequiresClientSslCertificate(Target target) { return false; }
        protected override MessageBoxPromptResultOkCancel OnVmwareClusterSelection(Target target, VmwareClusterDescriptor[] clusters) { return MessageBoxPromptResultOkCancel.CANCEL; }
        protected override string OnNeedToPickNewTempFolder(NewTempFolderReason reason, string title, string body) { return null; }
        protected override void OnIokitFileCreatedButWebServiceFailed(string title, string body) { }
        protected override MessageBoxPromptResult OnPromptUserForActiveDirectoryCredentials(string cachedUsername, bool passwordIsCached) { return MessageBoxPromptResult.CANCEL; }
        protected override void OnDisplayActiveDirectorySearchFatalError(string title, string body) { Add("ad error", body); }
        protected override void OnActiveDirectoryScanComplete(ActiveDirectoryScanResults scanResults) { Add("ad scan", scanResults); }
        protected override void OnActiveDirectoryAutoConnectComplete(ActiveDirectoryScanResults scanResults) { Add("ad connect", scanResults); }
        protected override void OnCollectorRunStarted(bool willConnectToWebService, TimeSpan duration) { Add("run started", duration); }
        protected override void OnCollectorRunCompleted(int status, string filename) { Add("run completed", filename); }
        public override void OnUploaderWebApiComplete(UploadWebApiCompleteStatus status) { Add("upload complete", status); }

        /// <summary>
        /// Sets the user "tester" with a null password and answers OK.
        /// SavedConfigurationReadsBackWithItsDurationRules later expects this user in the replayed
        /// Username node.
        /// </summary>
        protected override MessageBoxPromptResult OnPromptUserForCredentials(string targetDisplayName, TargetProtocol protocol, string cachedUsername, bool isPasswordCached)
        {
            SetTargetCredentials("tester", null);
            return MessageBoxPromptResult.OK;
        }

        /// <summary>
        /// Like TargetManager in a multi-target flow, lets the engine's target loop go on.
        /// </summary>
        protected override void OnCommunicationErrorDuringDiscovery(Target target, string title, string body, int code)
        {
            Add("discovery error", target);
            ResumeTargetLoop();
        }
    }

    /// <summary>
    /// DisableParallelization keeps this collection from running alongside others. Every class
    /// marked [Collection("engine")], ServerCollectionJobsTests included, receives the same
    /// EngineDouble.
    /// </summary>
    [CollectionDefinition("engine", DisableParallelization = true)]
    public class EngineCollection : ICollectionFixture<EngineDouble>
    {
    }

    [Collection("engine")]
    public class EngineTests
    {
        private readonly EngineDouble _engine;

        public EngineTests(EngineDouble engine)
        {
            _engine = engine;
            // xUnit constructs a new instance for every test, so this reset runs before each test.
            _engine.Reset();
        }

        /// <summary>
        /// These bind to the C library, so the changes reach the process environment that native
        /// code reads. An overwrite argument of 1 replaces any existing value.
        /// </summary>
        [DllImport("libc")]
        private static extern int setenv(string name, string value, int overwrite);
        [DllImport("libc")]
        private static extern int unsetenv(string name);

        /// <summary>
        /// Waits for the next "complete" callback whose target matches, and returns that target
        /// with its isError flag.
        /// </summary>
        private Tuple<Target, bool> Completed(Func<Target, bool> match)
        {
            return _engine.Take<Tuple<Target, bool>>("complete", c => match(c.Item1));
        }

        [Fact]
        public void AddRemoteTargetRefusesTheFileBasedProtocols()
        {
            TargetProtocol[] fileBased =
            {
                TargetProtocol.PLOG_TARGET_AVAMAR, TargetProtocol.PLOG_TARGET_DATADOMAIN, TargetProtocol.PLOG_TARGET_NETBACKUP,
                TargetProtocol.PLOG_TARGET_NETWORKER, TargetProtocol.PLOG_TARGET_TSM, TargetProtocol.PLOG_TARGET_VMAX1_2,
                TargetProtocol.PLOG_TARGET_VMAX3, TargetProtocol.PLOG_TARGET_COMMVAULT, TargetProtocol.PLOG_TARGET_VEEAM,
                TargetProtocol.PLOG_TARGET_VNX,
            };

            // The test expects every file-based protocol to be refused by AddRemoteTarget, with no
            // target left behind in GetTargets.
            foreach (TargetProtocol protocol in fileBased)
            {
                Assert.Throws<InvalidOperationException>(() => _engine.AddRemoteTarget("array01", protocol));
            }
            Assert.Empty(_engine.GetTargets());
        }

        private ConfigFile CaptureAndReadBack(TimeSpan duration)
        {
            // The run starts, is cancelled once it has started, and the read-back happens only
            // after the "run completed" callback has been taken.
            _engine.StartCapture(false, true, duration);
            _engine.Take<TimeSpan>("run started");
            _engine.CancelCollectorRun();
            _engine.Take<string>("run completed");
            return _engine.ReadPreviousConfigFile(false);
        }

        /// <summary>
        /// The saved configuration as PreConfigConnection's provider reads it to run it again.
        /// </summary>
        private XmlPreConfigDocument Replayed(string handWrittenSession = null)
        {
            // PreviousConfigurationProvider is a private nested type. _fileName is a const, so
            // GetRawConstantValue reads its literal without an instance.
            Type provider = typeof(PreConfigConnection).GetNestedType("PreviousConfigurationProvider", BindingFlags.NonPublic);
            string name = (string)provider.GetField("_fileName", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();
            if (handWrittenSession != null)
            {
                // Overwrites the saved file with a document that holds only this Session content.
                File.WriteAllText(Path.Combine(_engine.Folder, name), "<Configuration><Session>" + handWrittenSession + "</Session></Configuration>");
            }
            object reader = Activator.CreateInstance(provider, Path.Combine(_engine.Folder, name));
            return (XmlPreConfigDocument)provider.GetMethod("GetDoc").Invoke(reader, null);
        }

        private static string NodeText(XmlPreConfigTarget target, string name)
        {
            // The node value goes into NetworkCredential and comes back out through Password as a
            // plain string. Single throws if the node is missing or repeated.
            return new NetworkCredential(string.Empty, target.Nodes.Single(n => n.Name == name).Value).Password;
        }

        [Fact]
        public void SavedConfigurationReadsBackWithItsDurationRules()
        {
            // Turns on the saved configuration that ReadPreviousConfigFile and Replayed read back
            // below.
            _engine.ToggleConfigFile(true);
            _engine.AddLocalSystemAsTarget();
            _engine.AddRemoteTarget("localhost", TargetProtocol.PLOG_ADD_TARGET_WMI);
            // The local target's name is expected as the Address of the LOCAL entry in the saved
            // configuration.
            string host = Completed(t => t.IsLocalTarget).Item1.Name;
            // The remote WMI target on localhost is expected to connect without error, using the
            // credentials the double supplies.
            Assert.False(Completed(t => t.Name == "localhost").Item2);

            ConfigFile saved = CaptureAndReadBack(TimeSpan.FromHours(30));
            XmlPreConfigDocument replayed = Replayed();
            ConfigFile noDuration = CaptureAndReadBack(TimeSpan.Zero);
            ConfigFile inventoryScan;
            XmlPreConfigDocument replayedScan;
            // Under the smoke-test flag, a 30-hour request is expected to read back as a 10-minute
            // inventory scan.
            _engine.Reinitialize(CommandLineOptions.DPACK_WIN_SMOKE_TEST);
            try
            {
                inventoryScan = CaptureAndReadBack(TimeSpan.FromHours(30));
                replayedScan = Replayed();
            }
            finally
            {
                // Restored in finally, so a failed assertion cannot leave the smoke-test flag set
                // for later tests.
                _engine.Reinitialize(CommandLineOptions.NONE);
            }

            // The engine's reader and the replay see the same targets, duration and web service use.
            Assert.Equal(new[] { ConfigFile.TargetConfiguration.TargetProtocol.LOCAL, ConfigFile.TargetConfiguration.TargetProtocol.REMOTE_WINDOWS },
                saved.Targets.Select(t => t.Protocol));
            Assert.Equal(new[] { host, "localhost" }, saved.Targets.Select(t => t.Address));
            Assert.Equal(new[] { ConnectionType.LOCAL, ConnectionType.REMOTE }, replayed.Targets.Select(t => t.ConnectionType));
            Assert.Equal(TargetProtocol.PLOG_ADD_TARGET_WMI, replayed.Targets[1].Protocol);
            Assert.Equal("localhost", NodeText(replayed.Targets[1], "Address"));
            Assert.Equal("tester", NodeText(replayed.Targets[1], "Username"));
            Assert.Equal(TimeSpan.FromHours(30), saved.Duration);
            Assert.Equal(saved.Duration, replayed.Duration);
            Assert.False(saved.UseWebService);
            Assert.False(replayed.LiveRun);
            Assert.True(saved.IncludeInstalledApps);

            Assert.False(noDuration.IsInventoryScan);
            // A zero duration is expected to read back as one day.
            Assert.Equal(TimeSpan.FromDays(1), noDuration.Duration);
            Assert.True(inventoryScan.IsInventoryScan);
            Assert.Equal(TimeSpan.FromMinutes(10), inventoryScan.Duration);
            Assert.Equal(inventoryScan.Duration, replayedScan.Duration);

            // A hand-written fractional duration means the same on a culture with a decimal comma.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE uses a decimal comma. The test expects "1.5" hours to give 90 minutes and
            // "0.5" days to give 12 hours, so the reader must not parse with the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(TimeSpan.FromMinutes(90), Replayed("<DurationHours>1.5</DurationHours>").Duration);
                Assert.Equal(TimeSpan.FromHours(12), Replayed("<DurationDays>0.5</DurationDays>").Duration);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void UploadDeliversTheFilesToTheWebServiceFolder()
        {
            // PLOG_WEB_SERVICE points the upload at this local folder. The second argument to
            // UploadSiokits is expected to become a subfolder, so the file should land at
            // service/Lab/lab.siokit.
            string service = Directory.CreateDirectory(Path.Combine(_engine.Folder, "service")).FullName;
            string kit = Path.Combine(_engine.Folder, "lab.siokit");
            File.WriteAllText(kit, "collected data");
            setenv("PLOG_WEB_SERVICE", service, 1);
            try
            {
                _engine.UploadSiokits(new[] { kit }, "Lab");
                Assert.Equal(UploadWebApiCompleteStatus.OK, _engine.Take<UploadWebApiCompleteStatus>("upload complete"));
            }
            finally
            {
                // Unset in finally, so later tests run without the folder override.
                unsetenv("PLOG_WEB_SERVICE");
            }
            Assert.Equal("collected data", File.ReadAllText(Path.Combine(service, "Lab", "lab.siokit")));
        }

        [Fact]
        public void PollReportsMapTheTargetStatus()
        {
            // A Commvault target pointing at a file that does not exist is expected to complete
            // with isError set and to poll as TARGET_ERROR.
            _engine.AddCommvaultTarget(Path.Combine(_engine.Folder, "missing.dmp"));
            _engine.AddLocalSystemAsTarget();
            Tuple<Target, bool> failed = Completed(t => t.Name == "missing.dmp");
            Target local = Completed(t => t.IsLocalTarget).Item1;

            _engine.StartCapture(false, false, TimeSpan.FromHours(1));
            // Each report is matched by its target, so reports for the two targets may arrive in
            // either order.
            TargetProgressReport failedReport = _engine.Take<TargetProgressReport>("report", r => r.Target == failed.Item1);
            TargetProgressReport localReport = _engine.Take<TargetProgressReport>("report", r => r.Target == local);
            _engine.CancelCollectorRun();
            _engine.Take<string>("run completed");

            Assert.True(failed.Item2);
            Assert.Equal(TargetStatus.TARGET_ERROR, failedReport.TargetStatus);
            Assert.Equal(TargetStatus.TARGET_CONNECTED, localReport.TargetStatus);
            Assert.Equal(WebServiceStatus.WEBSERVICE_NOT_USED, localReport.WebServiceStatus);
        }
    }
}
