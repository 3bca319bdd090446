/*
 * "/sshtargets=file" records the target-list file and sets the target-list flag. The flag is set
 * even when the value is empty.
 */
using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;
using DotNetPLog;

namespace DpackCollector.Helper.Commands
{
	/// <summary>
	/// SSH Targets argument
	/// </summary>
	[CommandLine( "/sshtargets=" )]
    public sealed class SshTargetsCommand : PrefixCommandBase<SshTargetsCommand>
    {
		protected override bool DoCommand( string argValue )
		{
			CommandLineArgsHelper.SshTargetsFile = argValue;
			CommandLineArgsHelper.Options |= CommandLineOptions.DPACK_WIN_TARGET_LIST_FILE;

			return true;
        }
    }
}
