/*
 * Maps the /extended switch to the extended-sessions bit in CommandLineArgsHelper.Options, which
 * ParseArgs clears before each parse.
 */
using DotNetPLog;
using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;

namespace DpackCollector.Helper.Commands
{
	[CommandLine( "/extended" )]
	public sealed class ExtendedSessionCommand : SwitchCommandBase<ExtendedSessionCommand>
	{
		protected override bool DoCommand()
		{
			// Repeating the switch has no further effect.
			CommandLineArgsHelper.Options |= CommandLineOptions.DPACK_WIN_EXTENDED_SESSIONS;

			// Returning true marks the argument as consumed.
			return true;
		}
    }
}
