using DotNetPLog;
using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;

namespace DpackCollector.Helper.Commands
{
    /// <summary>
    /// Enables the use of slow common win32api calls to collect performance counter data.
    /// </summary>
    [CommandLine("/pdh")]
    public sealed class PdhCommand : SwitchCommandBase<PdhCommand>
    {
        protected override bool DoCommand()
        {
            // This switch sets two flags at once, DPACK_WIN_DISABLE_NETWORK_ADAPTER and
            // DPACK_WIN_USE_PDH, on top of any flags already set.
            CommandLineArgsHelper.Options = CommandLineArgsHelper.Options 
                | CommandLineOptions.DPACK_WIN_DISABLE_NETWORK_ADAPTER
                | CommandLineOptions.DPACK_WIN_USE_PDH;
            return true;
        }
    }
}
