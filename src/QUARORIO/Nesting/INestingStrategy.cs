/*
 * Contract for a nesting strategy. It reports status, progress and completion against an
 * INestingStrategyEnv, checks frame compatibility, hands out layout requirements as transformation
 * XML, and copies itself from a source.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Nesting
{
	public interface INestingStrategy
	{
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		string Name { get; }

		string GetStatusMessage(INestingStrategyEnv env);
		short GetProgress(INestingStrategyEnv env);
		bool IsComplete(INestingStrategyEnv env);
		bool IsFrameCompatible(IFrame frame, INestingStrategyEnv env);
		IQuarorioResult GetLayoutRequirements(out string transformationXML);
		
		string Description { get; }
		bool IsSingleImage { get; }
		bool IsAutoStrategy { get; }

		INestingStrategy GetCopy(INestingStrategy source);
	}
}
