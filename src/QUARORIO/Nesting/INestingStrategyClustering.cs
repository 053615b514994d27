/*
 * Declares the fit and sampling choices used when images are scaled to a cluster, and the settings
 * interface of the clustering nesting strategy. All of its properties carry the Layout validation
 * use case.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Nesting
{
	/// <summary>
	/// There are three ways to scale an image to the cluster size: fit as a whole, fit by the long
	/// edge, or fit by the short edge.
	/// </summary>
	public enum FitToClusterSize
	{
		ScaleToFit,
		ScaleToFitLongEdge,
		ScaleToFitShortEdge
	}

	public enum FitToClusterSizeSampleMethod
	{
		Bicubic,
		NearestNeighbour
	}

	public interface INestingStrategyClustering : INestingStrategy
	{
		// Strategy Properties
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		double Width { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		double Height { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		double Distance { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		LengthUnit CurrentLengthUnit { get; set; }

		/// <summary>
		/// Declares the same three max-age properties as INestingStrategyAuto, separately, because
		/// this interface inherits only INestingStrategy.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		bool MaxImageAgeEnabled { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		int MaxImageAgeValue { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		TimeUnit MaxImageAgeUnit { get; set; }

		/// <summary>
		/// The limits come as pairs, each an enable flag followed by its int count.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		bool NumberOfImagesEnabled { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		int NumberOfImages { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		bool NumberOfFilledRowsEnabled { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		int NumberOfFilledRows { get; set; }

		/// <summary>
		/// FitMethod and FitSamplingMethod sit next to the FitEnabled flag they belong with.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		bool FitEnabled { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		FitToClusterSize FitMethod { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		FitToClusterSizeSampleMethod FitSamplingMethod { get; set; }
	}
}
