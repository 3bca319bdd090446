using DotNetPLog;
using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;

namespace DpackCollector.Helper.Commands
{
    /// <summary>
    /// Do not perform the building of the final CAB file (or encryption if requested).
    /// </summary>
    [CommandLine("/smoketest")]
    public sealed class SmokeTestCommand : SwitchCommandBase<SmokeTestCommand>
    {
        protected override bool DoCommand()
        {
            // OR-ing keeps flags already set by other switches; assigning the flag alone would
            // clear them.
            CommandLineArgsHelper.Options = CommandLineArgsHelper.Options | CommandLineOptions.DPACK_WIN_SMOKE_TEST;
            return true;
        }
    }
}
