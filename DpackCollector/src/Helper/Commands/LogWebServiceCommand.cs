/*
 * Maps the /logwebservice switch to the DPACK_WIN_LOG_MESSAGES bit in
 * CommandLineArgsHelper.Options, whose name differs from the switch.
 */
using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;
using DotNetPLog;

namespace DpackCollector.Helper.Commands
{
	[CommandLine( "/logwebservice" )]
	public sealed class LogWebServiceCommand : SwitchCommandBase<LogWebServiceCommand>
	{
		protected override bool DoCommand()
		{
			// Repeating the switch has no further effect.
			CommandLineArgsHelper.Options |= CommandLineOptions.DPACK_WIN_LOG_MESSAGES;

			// Returning true stops other command types from seeing this argument.
			return true;
		}
	}
}
