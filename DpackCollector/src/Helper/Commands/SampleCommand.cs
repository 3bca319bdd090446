/*
 * "/sample=value" overrides the sample period when the value parses as a 32-bit integer. Negative
 * numbers also parse.
 */
using DpackCollector.Helper.Base;
using DpackCollector.Utility.Attributes;
using System;

namespace DpackCollector.Helper.Commands
{
	/// <summary>
	/// Sample period command
	/// ex: /sample=10
	/// </summary>
	[CommandLine( "/sample=" )]
	public sealed class SampleCommand : PrefixCommandBase<SampleCommand>
	{
		protected override bool DoCommand( string argValue )
		{
			int sampleValue;

			if( Int32.TryParse( argValue, out sampleValue ) )
			{
				CommandLineArgsHelper.IsSamplePeriodOverriden = true;
				CommandLineArgsHelper.SamplePeriodOverride = sampleValue;
			}

			// The argument is consumed even when parsing fails: "/sample=abc" changes nothing, and
			// no other command sees it.
			return true;
		}
	}
}
