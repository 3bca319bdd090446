/*
 * "/settest=value" appends the value to TestFlags. Every occurrence is kept, duplicates included,
 * in argument order.
 */
using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;

namespace DpackCollector.Helper.Commands
{
	/// <summary>
	/// Test command
	/// Ex: /settest=300001
	/// </summary>
	[CommandLine( "/settest=" )]
	public sealed class SetTestCommand : PrefixCommandBase<SetTestCommand>
	{
		protected override bool DoCommand( string argValue )
		{
			CommandLineArgsHelper.TestFlags.Add( argValue );
			return true;
		}
	}
}
