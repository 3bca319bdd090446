/*
 * Base for value-less switches: an argument is accepted only when it equals the attribute's
 * command text as a whole, and then DoCommand runs with no input.
 */
using DpackCollector.Utility.Attributes;
using System;

namespace DpackCollector.Helper.Base
{
	public abstract class SwitchCommandBase<TCommand> : CommandBase<TCommand>
    {
		protected abstract bool DoCommand();

		public sealed override bool RunCommand( string arg )
		{
			CommandLineAttribute attribute = GetAttribute();

			if( !CheckCommand( arg, attribute.Command ) )
				return false;

			return DoCommand();
		}

		protected sealed override bool CheckCommand( string arg, string command )
		{
			// The comparison ignores case, so "/ANON" matches "/anon", but "/anonymous" does not.
			return arg.Equals( command, StringComparison.InvariantCultureIgnoreCase );
		}
	}
}
