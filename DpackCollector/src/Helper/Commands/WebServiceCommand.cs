using DotNetPLog;
using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;

namespace DpackCollector.Helper.Commands
{
    /// <summary>
    /// Specifies an alternate Data Services endpoint.
    /// </summary>
    [CommandLine("/webservice=")]
    public sealed class WebServiceCommand : PrefixCommandBase<WebServiceCommand>
    {
        protected override bool DoCommand(string argValue)
        {
            // The value after the prefix is stored as given.
            CommandLineArgsHelper.WebServiceUrlOverride = argValue;
            // Giving an alternate endpoint also sets DPACK_WIN_NO_WEB_SERVICE, the same flag that
            // /nowebservice sets.
            CommandLineArgsHelper.Options = CommandLineArgsHelper.Options
                | CommandLineOptions.DPACK_WIN_NO_WEB_SERVICE;
            return true;
        }
    }
}
