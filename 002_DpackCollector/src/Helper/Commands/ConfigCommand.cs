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
			// This sets only the ShowConfig flag.
			CommandLineArgsHelper.Options |= CommandLineOptions.ShowConfig;

			return true;
		}
    }
}
