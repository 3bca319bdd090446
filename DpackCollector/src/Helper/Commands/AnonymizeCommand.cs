/*
 * The "/anon" switch turns on the anonymize flag in the parsed options; it takes no value and may
 * appear in any letter case.
 */
using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;
using DotNetPLog;

namespace DpackCollector.Helper.Commands
{
	/// <summary>
	/// Anonymize command line
	/// </summary>
	[CommandLine( "/anon" )]
	public sealed class AnonymizeCommand : SwitchCommandBase<AnonymizeCommand>
    {
		protected override bool DoCommand()
		{
			CommandLineArgsHelper.Options |= CommandLineOptions.DPACK_WIN_ANONYMIZE;

			return true;
        }
    }
}
