using DotNetPLog;
using DpackCollector.Helper;
using DpackCollector.Helper.Commands;
using Xunit;

namespace Dpack.Tests
{
    /// <summary>
    /// The command-line switches, as CommandLineArgsHelper offers each argument to each command (its
    /// reflection over the whole assembly loads WPF types, so the commands are offered here directly).
    /// </summary>
    public class CommandLineTests
    {
        [Fact]
        public void SwitchesSetTheFlagsTheirReadersTest()
        {
            CommandLineOptions before = CommandLineArgsHelper.Options;
            string metaFile = CommandLineArgsHelper.MetaFileOverride;
            string webService = CommandLineArgsHelper.WebServiceUrlOverride;
            try
            {
                CommandLineArgsHelper.Options = CommandLineOptions.NONE;

                // Switches match whole and ignore case; prefixes are case-sensitive.
                Assert.True(new AutomateCommand().RunCommand("/AUTOMATE"));
                Assert.False(new AutomateCommand().RunCommand("/automated"));
                Assert.False(new MetaFileCommand().RunCommand("/METAFILE=other.bin"));
                Assert.True(new MetaFileCommand().RunCommand("/metafile=meta.bin"));
                // An alternate endpoint leaves the web service on (the engine reads
                // DPACK_WIN_NO_WEB_SERVICE).
                Assert.True(new WebServiceCommand().RunCommand("/webservice=https://dataservices.test/api"));

                // AppRunner.InitializeApplication starts automated mode on DPACK_WIN_AUTOMATE, and
                // MetaFileHelper.SetMetaFileDetected loads the override on DPACK_WIN_EXTERNAL_META_FILE.
                Assert.Equal(CommandLineOptions.DPACK_WIN_AUTOMATE | CommandLineOptions.DPACK_WIN_EXTERNAL_META_FILE,
                    CommandLineArgsHelper.Options);
                Assert.Equal("meta.bin", CommandLineArgsHelper.MetaFileOverride);
                Assert.Equal("https://dataservices.test/api", CommandLineArgsHelper.WebServiceUrlOverride);
            }
            finally
            {
                CommandLineArgsHelper.Options = before;
                CommandLineArgsHelper.MetaFileOverride = metaFile;
                CommandLineArgsHelper.WebServiceUrlOverride = webService;
            }
        }
    }
}
