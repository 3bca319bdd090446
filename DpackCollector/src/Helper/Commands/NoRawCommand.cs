using DpackCollector.Utility.Attributes;
using DpackCollector.Helper.Base;
using DotNetPLog;

namespace DpackCollector.Helper.Commands
{
    /// <summary>
    /// Pass this flag to Maitreya to skip the collection of raw event logs. (Description hidden)
    /// </summary>
    [CommandLine("/noraw")]
    public sealed class NoRawCommand : SwitchCommandBase<NoRawCommand>
    {

        protected override bool DoCommand()
        {
            // OR-ing keeps flags already set by other switches; assigning the flag alone would
            // clear them.
            CommandLineArgsHelper.Options = CommandLineArgsHelper.Options | CommandLineOptions.DPACK_WIN_NO_RAW;
            return true;
        }
    }
}
