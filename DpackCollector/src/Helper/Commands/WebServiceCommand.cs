/*
 * The /webservice= option stores its argValue unchanged as
 * CommandLineArgsHelper.WebServiceUrlOverride. A later occurrence replaces an earlier one, and no
 * format check happens here.
 */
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
            CommandLineArgsHelper.WebServiceUrlOverride = argValue;
            return true;
        }
    }
}
