/*
 * Base for commands of the form command+value: an argument is accepted when it starts with the
 * attribute's command text, and the rest of the argument goes to DoCommand.
 */
using DpackCollector.Utility.Attributes;

namespace DpackCollector.Helper.Base
{
	/// <summary>
	/// ex: /sample=10
	///     /sshtargets=filename
	/// </summary>
	public abstract class PrefixCommandBase<TCommand> : CommandBase<TCommand>
	{
		protected abstract bool DoCommand( string argValue );

		public sealed override bool RunCommand( string arg )
		{
			CommandLineAttribute attribute = GetAttribute();

			if( !CheckCommand( arg, attribute.Command ) )
				return false;

			string argValue = RemoveCommandPrefix( arg, attribute.Command );

			return DoCommand( argValue );
		}

		protected sealed override bool CheckCommand( string arg, string command )
		{
			// The match is case-sensitive, unlike switch commands, so "/SAMPLE=10" does not match
			// "/sample=".
			return arg.StartsWith( command );
		}

		private string RemoveCommandPrefix( string arg, string command )
		{
			// Example: with command "/sample=" (8 chars) and arg "/sample=10" (10 chars),
			// Substring(8, 2) gives "10"; "/sample=" alone gives an empty string.
			return arg.Substring( command.Length, arg.Length - command.Length );
		}
	}
}
