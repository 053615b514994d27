/*
 * Holds sharpening settings: a method choice plus separate CMYK and RGB values for sharpness and
 * for unsharp amount, radius and threshold, all under the Common use case. The radius values are
 * Double and the other numbers Int32.
 */
using System;

using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes;

namespace QUARORIO.Types
{
	public interface ISharpening
    {
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
		SharpnessMethodType CurrentSharpness { get; set; }

        [BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		Int32 SharpnessCMYK { get; set; }

        [BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		Int32 SharpnessRGB { get; set; }

        [BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		Int32 UnsharpAmountCMYK { get; set; }

        [BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		Double UnsharpRadiusCMYK { get; set; }

        [BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		Int32 UnsharpThresholdCMYK { get; set; }

        [BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		Int32 UnsharpAmountRGB { get; set; }

        [BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		Double UnsharpRadiusRGB { get; set; }

        [BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		Int32 UnsharpThresholdRGB { get; set; }

		/// <summary>
		/// IsEqualTo compares against another ISharpening and, unlike the properties, carries no
		/// use case tag.
		/// </summary>
		Boolean IsEqualTo(ISharpening other);
    }
}
