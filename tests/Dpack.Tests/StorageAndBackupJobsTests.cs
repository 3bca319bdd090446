/*
 * Tests the storage and data-protection logic that runs without WPF: date-range checks, error-code
 * parsing that depends on the current collection type, and each file collector's BeginCollection
 * against the shared engine double. The engine tests share one EngineDouble through the "engine"
 * collection and reset it per test. Their BeginCollection helper builds a collector without its
 * constructor, swaps AppRunner.Settings in and back out, reads how many targets the connection
 * provider awaits, and then takes that many "complete" events from the engine. Each test writes
 * its files into the engine's folder, then checks the protocol and name of every connected target.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using DotNetPLog;
using DpackCollector;
using DpackCollector.Controllers.Base;
using DpackCollector.Controllers.Windows.Collectors;
using DpackCollector.Helper;
using DpackCollector.Models.ViewModels.Collectors;
using DpackCollector.Models.ViewModels.Modals.DateRangeSelection;
using DpackCollector.Utility.Classes;
using DpackCollector.Utility.Enums;
using Xunit;

namespace Dpack.Tests
{
    /// <summary>
    /// The storage and data-protection jobs where their own logic runs without WPF.
    /// </summary>
    public class StorageAndBackupJobsTests
    {
        [Fact]
        public void UnityArchiveRangeNeedsBothEndsValidAndInOrder()
        {
            DateTime begin = new DateTime(2024, 3, 1, 9, 0, 0);
            // A begin of 1 March 09:00 and a 7-day duration bound the pickers: the asserts below
            // expect FirstDay to be the begin and LastDay to be 8 March 09:00.
            DateRangeViewModel range = new DateRangeViewModel { BeginTimeParameter = begin, DurationParameter = TimeSpan.FromDays(7) };
            // What each picker records once its date and time are accepted.
            range.StartDateTime.DateSelected = begin.Date.AddDays(2);
            range.StartDateTime.TimeSelected = TimeSpan.FromHours(10);
            range.StartDateTime.IsDateValid = range.StartDateTime.IsTimeValid = true;
            // The end is 2 March 10:00 and the start is 3 March 10:00, so the end comes first and
            // the range must be rejected.
            range.EndDateTime.DateSelected = begin.Date.AddDays(1);
            range.EndDateTime.TimeSelected = TimeSpan.FromHours(10);
            range.EndDateTime.IsDateValid = range.EndDateTime.IsTimeValid = true;

            Assert.Equal(begin, range.EndDateTime.FirstDay);
            Assert.Equal(begin.AddDays(7), range.StartDateTime.LastDay);
            Assert.False(range.ValidRange);
            // Moving the end to 3 March 10:00 makes both ends equal, which counts as in order.
            range.EndDateTime.DateSelected = begin.Date.AddDays(2);
            Assert.True(range.ValidRange);
            // One cleared validity flag makes the range invalid even when its dates are in order.
            range.EndDateTime.IsTimeValid = false;
            Assert.False(range.ValidRange);
        }

        [Fact]
        public void UnsupportedAlgorithmsCodeLeadsToTheWarningForNetAppOnly()
        {
            // AppRunner.Settings is static and shared, so it is saved here and restored in finally
            // for the other tests.
            CollectorSettings saved = AppRunner.Settings;
            try
            {
                AppRunner.Settings = new CollectorSettings { CurrentCollectionType = CollectionType.NetApp };
                ErrorCodes code;

                Assert.True(ErrorCodesHelper.Instance.TryParse(2005, out code));
                Assert.Equal(ErrorCodes.PLOG_TARGET_ERROR_UNSUPPORTED_ALORITHMS, code);
                // A value with bit 0x800 also set is still accepted as the same code.
                Assert.True(ErrorCodesHelper.Instance.TryParse(2005 | 0x800, out code));
                Assert.False(ErrorCodesHelper.Instance.TryParse(2004, out code));
                // A failed parse sets the out value to ErrorCodes.None.
                Assert.Equal(ErrorCodes.None, code);

                AppRunner.Settings.CurrentCollectionType = CollectionType.Unity;
                // The same number fails under Unity, so only a NetApp collection leads to the
                // warning.
                Assert.False(ErrorCodesHelper.Instance.TryParse(2005, out code));
                Assert.Equal(ErrorCodes.None, code);
            }
            finally
            {
                AppRunner.Settings = saved;
            }
        }
    }

    /// <summary>
    /// The file collectors' last wizard step: BeginCollection hands the chosen files to the engine
    /// and sets how many connected targets the collection waits for. Choosing and checking the files
    /// happens in the WPF services and controls before it.
    /// </summary>
    [Collection("engine")]
    public class StorageAndBackupEngineTests
    {
        private readonly EngineDouble _engine;

        public StorageAndBackupEngineTests(EngineDouble engine)
        {
            _engine = engine;
            // xUnit builds a new instance for each test, so resetting here gives every test a
            // clean engine even though the collection shares it.
            _engine.Reset();
        }

        private string MakeFile(string name, string text)
        {
            string path = Path.Combine(_engine.Folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        private static ObservableCollection<FileAttribs> Chosen(string file)
        {
            return new ObservableCollection<FileAttribs> { new FileAttribs { FilePath = file } };
        }

        private static FolderAttribs Folder(params string[] files)
        {
            // Each path becomes one Files entry in the folder, in the order given.
            return new FolderAttribs { FilesInFolderDirectory = files.Select(f => new Files { FilePath = f }).ToList() };
        }

        /// <summary>
        /// Runs the collector's BeginCollection with these settings and returns the targets the
        /// engine connected, each without error, once the connection provider awaits as many as were
        /// added. The collector's constructor only builds its WPF wizard panels, so the collector is
        /// made without it and given the TargetManager its base class takes.
        /// </summary>
        private Target[] BeginCollection<T>(CollectorSettings settings) where T : AssetTypeBase
        {
            const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
            // GetUninitializedObject skips the constructor and its WPF panels, so only the
            // _targetManager field is set by hand.
            T collector = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            typeof(AssetTypeBase).GetField("_targetManager", hidden).SetValue(collector, TargetManager.Instance);
            CollectorSettings saved = AppRunner.Settings;
            object provider;
            // BeginCollection reads AppRunner.Settings, so the test settings must be in place
            // before it runs.
            AppRunner.Settings = settings;
            try
            {
                collector.BeginCollection();
                // The provider is read inside the try, before the finally clears the current
                // connection.
                provider = typeof(ConnectionHelper).GetField("_currentConnection", hidden).GetValue(ConnectionHelper.Instance);
            }
            finally
            {
                AppRunner.Settings = saved;
                ConnectionHelper.Instance.SetCurrentConnection(null);
            }

            // TargetCount is how many targets the provider waits for, and it sets how many
            // "complete" events are taken.
            int awaited = (int)typeof(ConnectionProviderBase).GetField("TargetCount", hidden).GetValue(provider);
            var completed = Enumerable.Range(0, awaited).Select(i => _engine.Take<Tuple<Target, bool>>("complete")).ToArray();
            // A true Item2 would be an error, and the target's name becomes the assertion message.
            Assert.All(completed, c => Assert.False(c.Item2, c.Item1.Name));
            // The engine must hold exactly the awaited targets and no more.
            Assert.Equal(awaited, _engine.GetTargets().Count);
            return completed.Select(c => c.Item1).ToArray();
        }

        [Fact]
        public void AvamarCollectionConnectsTheChosenDatabaseFile()
        {
            string dump = MakeFile("mcs.sql.gz", "activities");

            Target target = Assert.Single(BeginCollection<AvamarController>(new CollectorSettings { FileList = Chosen(dump) }));

            Assert.Equal(TargetProtocolType.TARGET_AVAMAR, target.Protocol);
            // The target is named by the file name alone, without its folder.
            Assert.Equal("mcs.sql.gz", target.Name);
        }

        [Fact]
        public void VnxCollectionConnectsTheSpCollectWithTheFolderArchives()
        {
            string spCollect = MakeFile("CK200_spcollect.zip", "PK");
            string spA = MakeFile("CK200_SPA.nar", "nar data");
            string spB = MakeFile("CK200_SPB.nar", "nar data");

            // The spcollect file and both .nar archives together still make a single target, named
            // after the spcollect file.
            Target target = Assert.Single(BeginCollection<ClariionVNXController>(new CollectorSettings
            {
                FileList = Chosen(spCollect),
                FolderList = new ObservableCollection<FolderAttribs> { Folder(spA, spB) },
            }));

            Assert.Equal(TargetProtocolType.TARGET_VNX, target.Protocol);
            Assert.Equal("CK200_spcollect.zip", target.Name);
        }

        [Fact]
        public void VmaxFamilyChoosesTheTargetForTheDatabaseAndTelemetry()
        {
            // The database text holds the same digits that begin the telemetry file names.
            string db = MakeFile("symapi_db.bin", "header 000197800123 trailer");
            string legacy = MakeFile("000197800123_0301.ttp", "telemetry");
            string vmax3 = MakeFile("000197800123_0301.dcf.gz", "telemetry");
            var settings = new CollectorSettings { IsLegacy = true, FileList = Chosen(db), FolderList = new ObservableCollection<FolderAttribs> { Folder(legacy) } };

            Target legacyTarget = Assert.Single(BeginCollection<VMAXController>(settings));
            // The reset stops the first run's targets and events from mixing into the second
            // run's.
            _engine.Reset();
            // The same settings object is reused, and only IsLegacy and the folder list change
            // between runs.
            settings.IsLegacy = false;
            settings.FolderList = new ObservableCollection<FolderAttribs> { Folder(vmax3) };
            Target vmax3Target = Assert.Single(BeginCollection<VMAXController>(settings));

            Assert.Equal(TargetProtocolType.TARGET_VMAX1_2, legacyTarget.Protocol);
            Assert.Equal(TargetProtocolType.TARGET_VMAX3, vmax3Target.Protocol);
            Assert.All(new[] { legacyTarget, vmax3Target }, t => Assert.Equal("symapi_db.bin", t.Name));
        }

        [Fact]
        public void EachNetBackupFolderBecomesOneTarget()
        {
            string date = MakeFile("quick_date.out", "date");
            string hostname = MakeFile("quick_hostname.out", "host");
            string policies = MakeFile("quick_policies.out", "policies");

            Target[] targets = BeginCollection<NetbackupController>(new CollectorSettings
            {
                FolderList = new ObservableCollection<FolderAttribs> { Folder(date, hostname), Folder(policies) },
            });

            // Two folders make two targets, each named after its folder's first file.
            Assert.Equal(new[] { "quick_date.out", "quick_policies.out" }, targets.Select(t => t.Name));
            Assert.All(targets, t => Assert.Equal(TargetProtocolType.TARGET_NETBACKUP, t.Protocol));
        }
    }
}
