/*
 * Holds a workflow's layout image-processing settings. These cover handling of images larger than
 * the paper, absolute and percentage scaling for the short and long edge, mirroring, channel
 * inversion and the bounding box used. Every member is tagged with the Layout use case.
 */
using System;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.Types
{
	public interface IImageProcessing
	{
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		LargeImage LargerThanPaper { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		Boolean UseScaling { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		ScalingUnit CurrentScalingUnit { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		Boolean UseScalingShortEdge { get; set; }

		/// <summary>
		/// Each edge amount follows its own Use flag; the four Double amounts carry a
		/// BundlerLatencyPeriod of 200 while the Boolean flags do not.
		/// </summary>
		[BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		Double ScalingShortEdge { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		Boolean UseScalingLongEdge { get; set; }

		[BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		Double ScalingLongEdge { get; set; }

		/// <summary>
		/// Absolute and percentage scaling each have their own ScaleOption: CurrentScalingMethod
		/// here and CurrentPercentageScalingMethod below.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		ScaleOption CurrentScalingMethod { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		Boolean UsePercentageScalingShortEdge { get; set; }

		[BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		Double PercentageScalingShortEdge { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		Boolean UsePercentageScalingLongEdge { get; set; }

		[BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		Double PercentageScalingLongEdge { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		ScaleOption CurrentPercentageScalingMethod { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		Boolean Mirror { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		Boolean InvertChannels { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		BoundingBoxType MediaBox { get; set; }
	}
}
