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
			// The one flag AppRunner.InitializeApplication tests to start automated mode.
			CommandLineArgsHelper.Options |= CommandLineOptions.DPACK_WIN_AUTOMATE;

			return true;
		}
    }
}
