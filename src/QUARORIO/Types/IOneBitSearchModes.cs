/*
 * Holds one-bit search settings: an InUse switch, separate HFSearchMode values with Use flags for
 * general and spot-color searching, and a one-bit screen set.
 */
using System;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.System;

namespace QUARORIO.Types
{
	public interface IOneBitSearchModes
	{
		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		Boolean InUse { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		HFSearchMode AutoSearchMode { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		HFSearchMode AutoSearchModeSpotcolor { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		Boolean UseAutoSearchMode { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		Boolean UseAutoSearchModeSpotcolor { get; set; }

		/// <summary>
		/// The screen set is the one member under the ScreenInfo use case; the rest are Common.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.ScreenInfo)]
		IScreenSet ScreenSetOneBit { get; set; }
	}
}
