/*
 * "/lang=value" stores the value as the language override. If the switch is repeated, the last
 * value wins, and an empty value is stored as-is.
 */
using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;

namespace DpackCollector.Helper.Commands
{
	/// <summary>
	/// Language command
	/// Ex: /lang=french-canadian
	/// </summary>
	[CommandLine( "/lang=" )]
	public sealed class LanguageCommand : PrefixCommandBase<LanguageCommand>
	{
		protected override bool DoCommand( string argValue )
		{
			CommandLineArgsHelper.LanguageOverride = argValue;
			return true;
		}
	}
}
