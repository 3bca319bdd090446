using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;
using DotNetPLog;

namespace DpackCollector.Helper.Commands
{
	/// <summary>
	/// Meta File command
	/// Ex: /metafile=file.xml
	/// </summary>

	[CommandLine( "/metafile=" )]
	public sealed class MetaFileCommand : PrefixCommandBase<MetaFileCommand>
	{
		protected override bool DoCommand( string argValue )
		{
			// The path and the DPACK_WIN_EXTERNAL_META_FILE flag, which MetaFileHelper tests, are set
			// together. A later occurrence replaces the path.
			CommandLineArgsHelper.MetaFileOverride = argValue;
			CommandLineArgsHelper.Options |= CommandLineOptions.DPACK_WIN_EXTERNAL_META_FILE;

			return true;
		}
	}
}
