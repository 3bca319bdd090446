/*
 * Turns on network tracing for the run: the /soaptrace switch adds DPACK_WIN_SOAP_TRACE to the
 * shared CommandLineArgsHelper.Options flags.
 */
using DotNetPLog;
using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;

namespace DpackCollector.Helper.Commands
{
    /// <summary>
    /// Output network trace as SoapTrace_&lt;user&gt;_&lt;host&gt;_&lt;timestamp&gt;.log.
    /// </summary>
    [CommandLine("/soaptrace")]
    public sealed class SoapTraceCommand : SwitchCommandBase<SoapTraceCommand>
    {
        protected override bool DoCommand()
        {
            // OR-ing keeps the flags set by switches handled earlier, so the order of switches
            // does not matter.
            CommandLineArgsHelper.Options = CommandLineArgsHelper.Options | CommandLineOptions.DPACK_WIN_SOAP_TRACE;
            return true;
        }
    }
}
