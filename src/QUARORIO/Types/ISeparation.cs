/*
 * Holds input separation settings, all under the Separation use case: a separation count with its
 * in-use flag, a list of pattern Guids, and a timeout.
 */
using System;
using System.Collections.Generic;

using QUARORIO.CP.Proxy;

namespace QUARORIO.Types
{
	public interface ISeparation
	{
		[BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.Separation)]
		Int32 FileSeparationCount { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Separation)]
		Boolean SeparationCountInUse { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Separation)]
		List<Guid> SeparationPatternCollection { get; set; }

		[BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.Separation)]
		Int32 SeparationTimeout { get; set; }
	}
}
