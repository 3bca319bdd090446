/*
 * Root of the command-line command classes: each subclass passes its own type as TCommand, and the
 * switch string it answers to is read from that type's CommandLine attribute.
 */
using DpackCollector.Helper.Interface;
using DpackCollector.Utility.Attributes;
using System;

namespace DpackCollector.Helper.Base
{
	public abstract class CommandBase<TCommand> : ICommand
	{
		public abstract bool RunCommand( string arg );
		protected abstract bool CheckCommand( string arg, string command );

		protected CommandLineAttribute GetAttribute()
		{
			// The attribute is read from TCommand rather than from GetType(), so a subclass must
			// name itself as TCommand.
			Type type = typeof( TCommand );

			return ( CommandLineAttribute )Attribute.GetCustomAttribute( type, typeof( CommandLineAttribute ) );
		}
	}
}
