/*
 * Parses the program's arguments into static settings that the rest of the program reads. Command
 * classes are found by reflection: every type in the Commands namespace that carries a CommandLine
 * attribute. Each argument is offered to these commands in turn, and the first one that accepts it
 * consumes it; each command writes its result into this class's fields or Options flags. After all
 * arguments are processed, fixed default flags are added.
 */
using DotNetPLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DpackCollector.Helper
{
	public static class CommandLineArgsHelper
	{
		public static CommandLineOptions Options = 0;

		public static Boolean IsSamplePeriodOverriden = false;
		public static int SamplePeriodOverride = 0;

		public static String WmiTargetsFile = null;
		public static String SshTargetsFile = null;

		public static String WebServiceUrlOverride = null;

		public static String LanguageOverride = null;

        public static String MetaFileOverride = null;

		public static List<String> TestFlags = new List<String>();

		public static void ParseArgs( String[] args )
		{
			// Only Options is reset here; the other fields keep any values from earlier calls, and
			// TestFlags keeps growing.
			Options = 0;

			RunArgs( args );
			ExtraFlags();
		}

		private static void RunArgs( String[] args )
		{
			var assemblyTypes = GetAssemblyTypes();
			var commands = new Dictionary<Type, Interface.ICommand>();

			foreach( var arg in args )
			{
				foreach( var type in assemblyTypes )
				{
					Interface.ICommand command;

					// One instance per command type is created on first use and reused for all
					// later arguments, so Activator needs a public parameterless constructor.
					if( commands.ContainsKey( type ) )
						command = commands[type];

					else
					{
						command = ( Interface.ICommand )Activator.CreateInstance( type );
						commands.Add( type, command );
					}

					var result = command.RunCommand( arg );

					// The first command that accepts an argument consumes it; an argument that no
					// command accepts is silently skipped.
					if( result )
						break;
				}
			}
		}

		private static IEnumerable<Type> GetAssemblyTypes()
		{
			String commandNamespace = String.Format( "{0}.{1}", typeof( CommandLineArgsHelper ).Namespace, "Commands" );
			Assembly currentAssembly = Assembly.GetExecutingAssembly();

			// Any type found here has the attribute, so GetAttribute in CommandBase never returns
			// null for commands run through this helper.
			return currentAssembly.GetTypes().Where( w => w.Namespace == commandNamespace && w.GetCustomAttribute<Utility.Attributes.CommandLineAttribute>( true ) != null ).Select( s => s );
		}

		private static void ExtraFlags()
		{
			Options |= CommandLineOptions.DPACK_WIN_TIMESTAMP_IN_LOG;
			Options |= CommandLineOptions.DPACK_WIN_OVERWRITE_DATA_FOLDER;

			// This runs after all arguments, so a command that sets NO_SMALL_PLOT stops SMALL_PLOT
			// from being added; otherwise SMALL_PLOT is always on.
			if( !Options.HasFlag( CommandLineOptions.DPACK_WIN_NO_SMALL_PLOT ) )
				Options |= CommandLineOptions.DPACK_WIN_SMALL_PLOT;
		}
	}
}
