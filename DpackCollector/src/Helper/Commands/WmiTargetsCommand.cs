using DotNetPLog;
using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;

namespace DpackCollector.Helper.Commands
{
    /// <summary>
    /// Enable Maitreya support of special WMI targets listed in specified text file.
    /// </summary>
    [CommandLine("/wmitargets=")]
    public sealed class WmiTargetsCommand : PrefixCommandBase<WmiTargetsCommand>
    {
        protected override bool DoCommand(string argValue)
        {
            // The path is stored as given, and DPACK_WIN_USE_WMI is added to the flags already set.
            CommandLineArgsHelper.WmiTargetsFile = argValue;
            CommandLineArgsHelper.Options = CommandLineArgsHelper.Options | CommandLineOptions.DPACK_WIN_USE_WMI;
            return true;
        }
    }
}
