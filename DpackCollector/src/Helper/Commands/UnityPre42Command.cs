/*
 * The /unitypre42 switch adds DPACK_WIN_UNITY_PRE_4_2 to the shared CommandLineArgsHelper.Options
 * flags and keeps any flags already set by other switches.
 */
using DotNetPLog;
using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;

namespace DpackCollector.Helper.Commands
{
    /// <summary>
    /// Leverage SMI-S texport for Unity Pre 4.2 data collections
    /// </summary>
    [CommandLine("/unitypre42")]
    public sealed class UnityPre42Command : SwitchCommandBase<UnityPre42Command>
    {
        protected override bool DoCommand()
        {
            // This is a bitwise OR, so giving the switch twice has no further effect.
            CommandLineArgsHelper.Options = CommandLineArgsHelper.Options | CommandLineOptions.DPACK_WIN_UNITY_PRE_4_2;
            return true;
        }
    }
}
