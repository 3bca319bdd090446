/*
 * Maps the /ignoreduplicates switch to the ignore-duplicates bit in CommandLineArgsHelper.Options.
 */
using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;
using DotNetPLog;

namespace DpackCollector.Helper.Commands
{
	/// <summary>
	/// RunArgs finds this type by its namespace and this attribute, and creates one instance per
	/// parse.
	/// </summary>
	[CommandLine( "/ignoreduplicates" )]
	public sealed class IgnoreDuplicatesCommand : SwitchCommandBase<IgnoreDuplicatesCommand>
	{
		protected override bool DoCommand()
		{
			// Repeating the switch has no further effect.
			CommandLineArgsHelper.Options |= CommandLineOptions.DPACK_WIN_IGNORE_DUPLICATES;

			return true;
		}
    }
}
