using DotNetPLog;
using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;

namespace DpackCollector.Helper.Commands
{
    /// <summary>
    /// Stores ZIP files without compression, relevant for SCCM collection only. (Description hidden)
    /// </summary>
    [CommandLine("/uncompressed")]
    public sealed class UncompressedCommand : SwitchCommandBase<UncompressedCommand>
    {
        protected override bool DoCommand()
        {
            // OR-ing keeps flags already set by other switches; assigning the flag alone would
            // clear them.
            CommandLineArgsHelper.Options = CommandLineArgsHelper.Options | CommandLineOptions.DPACK_WIN_UNCOMPRESSED;
            return true;
        }
    }
}
