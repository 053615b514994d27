/*
 * Gives a strategy the job being nested, a map from LengthUnit to Guid, and the paper size
 * settings.
 */
using System;
using System.Collections.Generic;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Nesting
{
	public interface INestingStrategyEnv
	{
		IJob Job { get; }
		Dictionary<LengthUnit, Guid> UnitList { get; }
		PaperSizeSettings PaperSizeSettings { get; }
	}
}
