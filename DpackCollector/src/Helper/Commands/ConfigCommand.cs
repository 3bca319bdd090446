/*
 * Maps the /config switch to the show-config bit in CommandLineArgsHelper.Options, which ParseArgs
 * clears before each parse.
 */
using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;
using DotNetPLog;

namespace DpackCollector.Helper.Commands
{
	[CommandLine( "/config" )]
	public sealed class ConfigCommand : SwitchCommandBase<ConfigCommand>
	{
		protected override bool DoCommand()
		{
			// This sets only the DPACK_WIN_SHOW_CONFIG flag.
			CommandLineArgsHelper.Options |= CommandLineOptions.DPACK_WIN_SHOW_CONFIG;

			// Returning true ends RunArgs' search, so no later command type sees this argument.
			return true;
		}
    }
}
