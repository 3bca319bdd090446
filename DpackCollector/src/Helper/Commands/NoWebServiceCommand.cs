using DotNetPLog;
using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;

namespace DpackCollector.Helper.Commands
{
    /// <summary>
    /// Specifies that Maitreya should not send data to Data Services.
    /// </summary>
    [CommandLine("/nowebservice")]
    public sealed class NoWebServiceCommand : SwitchCommandBase<NoWebServiceCommand>
    {
        protected override bool DoCommand()
        {
            // OR-ing keeps flags already set by other switches; assigning the flag alone would
            // clear them.
            CommandLineArgsHelper.Options = CommandLineArgsHelper.Options | CommandLineOptions.DPACK_WIN_NO_WEB_SERVICE;
            return true;
        }
    }
}
