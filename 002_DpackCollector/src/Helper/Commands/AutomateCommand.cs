using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;
using DotNetPLog;

namespace DpackCollector.Helper.Commands
{
	[CommandLine( "/automate" )]
	public sealed class AutomateCommand : SwitchCommandBase<AutomateCommand>
	{
		protected override bool DoCommand()
		{
			// One switch turns on both autostart flags.
			CommandLineArgsHelper.Options |= CommandLineOptions.Autostart | CommandLineOptions.AutostartToWebServer;

			return true;
		}
    }
}
