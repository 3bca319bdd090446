using System;
using System.IO;
using DpackCollector;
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
            DateRangeViewModel range = new DateRangeViewModel { BeginTimeParameter = begin, DurationParameter = TimeSpan.FromDays(7) };
            // What each picker records once its date and time are accepted.
            range.StartDateTime.DateSelected = begin.Date.AddDays(2);
            range.StartDateTime.TimeSelected = TimeSpan.FromHours(10);
            range.StartDateTime.IsDateValid = range.StartDateTime.IsTimeValid = true;
            range.EndDateTime.DateSelected = begin.Date.AddDays(1);
            range.EndDateTime.TimeSelected = TimeSpan.FromHours(10);
            range.EndDateTime.IsDateValid = range.EndDateTime.IsTimeValid = true;

            Assert.Equal(begin, range.EndDateTime.FirstDay);
            Assert.Equal(begin.AddDays(7), range.StartDateTime.LastDay);
            Assert.False(range.ValidRange);
            range.EndDateTime.DateSelected = begin.Date.AddDays(2);
            Assert.True(range.ValidRange);
            range.EndDateTime.IsTimeValid = false;
            Assert.False(range.ValidRange);
        }

        [Fact]
        public void UnsupportedAlgorithmsCodeLeadsToTheWarningForNetAppOnly()
        {
            CollectorSettings saved = AppRunner.Settings;
            try
            {
                AppRunner.Settings = new CollectorSettings { CurrentCollectionType = CollectionType.NetApp };
                ErrorCodes code;

                Assert.True(ErrorCodesHelper.Instance.TryParse(2005, out code));
                Assert.Equal(ErrorCodes.PLOG_TARGET_ERROR_UNSUPPORTED_ALORITHMS, code);
                Assert.True(ErrorCodesHelper.Instance.TryParse(2005 | 0x800, out code));
                Assert.False(ErrorCodesHelper.Instance.TryParse(2004, out code));
                Assert.Equal(ErrorCodes.None, code);

                AppRunner.Settings.CurrentCollectionType = CollectionType.Unity;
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
    /// The file collectors' validators and targets, through DotNetPLog to the engine.
    /// </summary>
    [Collection("engine")]
    public class StorageAndBackupEngineTests
    {
        private readonly EngineDouble _engine;

        public StorageAndBackupEngineTests(EngineDouble engine)
        {
            _engine = engine;
            _engine.Reset();
        }

        private string MakeFile(string name, string text)
        {
            string path = Path.Combine(_engine.Folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        private bool CompletedWithError(string name)
        {
            return _engine.Take<Tuple<DotNetPLog.Target, bool>>("complete", c => c.Item1.Name == name).Item2;
        }

        [Fact]
        public void VnxKeepsTheValidNarFilesAndConnectsWithTheSpCollect()
        {
            string nar = MakeFile("CK200_SPA.nar", "nar data");
            string empty = MakeFile("CK200_SPB.nar", "");
            string spCollect = MakeFile("CK200_spcollect.zip", "PK");

            Assert.True(_engine.IsNarFileValid(nar));
            Assert.False(_engine.IsNarFileValid(empty));
            Assert.Throws<FileNotFoundException>(() => _engine.IsNarFileValid(Path.Combine(_engine.Folder, "none.nar")));

            _engine.AddVnxTarget(spCollect, new[] { nar });
            Assert.False(CompletedWithError("CK200_spcollect.zip"));
        }

        [Fact]
        public void VmaxTelemetryIsGroupedBySymIdAndCheckedAgainstTheDatabase()
        {
            string db = MakeFile("symapi_db.bin", "header 000197800123 trailer");
            string inDb = MakeFile("000197800123_0301.ttp", "telemetry");
            string otherArray = MakeFile("000197800999_0301.btp", "telemetry");
            string unknown = MakeFile("000197800123_0301.txt", "telemetry");
            string symId;

            Assert.True(_engine.IsSymapiDbSupported(db));
            Assert.True(_engine.IsVmaxTelemetryFileValid(inDb, out symId));
            Assert.Equal("000197800123", symId);
            Assert.True(_engine.IsSymIdInDb(symId, db));
            Assert.True(_engine.IsVmaxTelemetryFileValid(otherArray, out symId));
            Assert.False(_engine.IsSymIdInDb(symId, db));
            Assert.False(_engine.IsVmaxTelemetryFileValid(unknown, out symId));
            Assert.Null(symId);

            _engine.AddVmax1_2Target(db, new[] { inDb });
            Assert.False(CompletedWithError("symapi_db.bin"));
        }

        [Fact]
        public void NetBackupFolderBecomesOneTargetOfAllItsFiles()
        {
            string date = MakeFile("quick_date.out", "date");
            string hostname = MakeFile("quick_hostname.out", "host");

            Assert.Throws<ArgumentException>(() => _engine.AddNetbackupTarget(new[] { date, null }));
            _engine.AddNetbackupTarget(new[] { date, hostname });

            Assert.False(CompletedWithError("quick_date.out"));
            Assert.Single(_engine.GetTargets(), t => t.Name == "quick_date.out");
        }
    }
}
