/*
 * Dot-proof raster builders whose constructors gather gradations, distortions and thresholds from
 * calibration settings and pass them to the base CreateRaster. The first builder gives no raster
 * type and uses Gradations and Distortions. The three emitter builders request RASTER_EMITTER,
 * RASTER_EMITTER_EP_DPU or RASTER_EMITTER_EP_DPU4k, with Gradations2D and DistortionsImproved.
 * Each overrides InitDotProofFactor to return EpDotProofFactor. The factory methods are virtual
 * yet called from constructors, so overrides run before a subclass's constructor body.
 */
using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Epson
{
	/// <summary>
	/// New Ep Strata printer: mono 
	/// RIP raster can be used for both Firmware and RUnTime versions 
	/// </summary>
	internal class EpDotProofRasterBuilderExternal : DotProofMultiinkRasterBuilder
	{
		public EpDotProofRasterBuilderExternal(IcpPrintJobPageCalisetHwSettings caliSettings, IPattern pattern)
		{
			// Distortions come from Printmode cast with as, so a print mode that does not
			// implement ICapExternalDistortions reaches the loader as null.
			this.CreateRaster(caliSettings,
				CreateGradationsExternal(caliSettings, ProofType.DotProof),
				CreateDistortionsExternal(caliSettings.Printmode as ICapExternalDistortions),
				CreateThresholds(pattern));
		}

		protected virtual IGradations CreateGradationsExternal(IcpPrintJobPageCalisetHwSettings caliSettings,
			ProofType proofType)
		{
			return new Gradations(
				new GradationLoaderExternal(caliSettings, proofType));
		}

		protected virtual IDistortions CreateDistortionsExternal(ICapExternalDistortions distortions)
		{
			// The proof type is fixed to DotProof here rather than taken from the caller.
			return new Distortions(new DistortionLoaderExternal(distortions, ProofType.DotProof));
		}

		/// <summary>
		/// Thresholds are the pattern's Steps; a null pattern throws NullReferenceException here,
		/// during construction.
		/// </summary>
		protected virtual IThreshold CreateThresholds(IPattern pattern)
		{
			return pattern.Steps;
		}

		/// <summary>
		/// The base factor is replaced, so the raster receives EpDotProofFactor's XML.
		/// </summary>
		protected override IXml InitDotProofFactor()
		{
			return new EpDotProofFactor();
		}
	}

	/// <summary>
	/// New Ep Strata printer: mono 
	/// Emitter based
	/// </summary>
	internal class EpDotProofRasterBuilderEmitterExternal : DotProofMultiinkRasterBuilder
	{
		public EpDotProofRasterBuilderEmitterExternal(IcpPrintJobPageCalisetHwSettings caliSettings, IPattern pattern)
		{
			// Inputs match the first builder, but the emitter raster type is paired with 2D
			// gradations and DistortionsImproved from the improved loader.
			this.CreateRaster(RasterType.RASTER_EMITTER, caliSettings,
				CreateGradationsExternal(caliSettings),
				CreateDistortionsExternal(caliSettings.Printmode as ICapExternalDistortions),
				CreateThresholds(pattern));
		}

		protected virtual IGradations CreateGradationsExternal(IcpPrintJobPageCalisetHwSettings caliSettings)
		{
			return new Gradations2D(
				new GradationLoaderExternal(caliSettings, ProofType.DotProof));
		}

		protected virtual IDistortions CreateDistortionsExternal(ICapExternalDistortions distortions)
		{
			return new DistortionsImproved(new DistortionImpLoaderExternal(distortions, ProofType.DotProof));
		}
		
		protected virtual IThreshold CreateThresholds(IPattern pattern)
		{
			return pattern.Steps;
		}

		protected override IXml InitDotProofFactor()
		{
			return new EpDotProofFactor();
		}
	}

	/// <summary>
	/// New SCs printer: 3 ink
	/// Emitter + Distortion Utility
	/// Runtime version
	/// </summary>
	internal class EpDotProofRasterBuilderHybrid3EmitterDpUtExternal : DotProofMultiinkRasterBuilder
	{
		public EpDotProofRasterBuilderHybrid3EmitterDpUtExternal(IcpPrintJobPageCalisetHwSettings caliSettings)
		{
			// Thresholds are passed as null; unlike the two builders above, this constructor takes
			// no pattern.
			this.CreateRaster(RasterType.RASTER_EMITTER_EP_DPU, caliSettings,
				CreateGradationsExternal(caliSettings),
				CreateDistortionsExternal(caliSettings.Printmode as ICapExternalDistortions), null);
		}

		protected virtual IGradations CreateGradationsExternal(IcpPrintJobPageCalisetHwSettings caliSettings)
		{
			return new Gradations2D(
				new GradationLoaderExternal(caliSettings, ProofType.DotProof));
		}

		protected virtual IDistortions CreateDistortionsExternal(ICapExternalDistortions distortions)
		{
			return new DistortionsImproved(new DistortionImpLoaderExternal(distortions, ProofType.DotProof));
		}

		protected virtual IThreshold CreateThresholds(IPattern pattern)
		{
			return pattern.Steps;
		}

		protected override IXml InitDotProofFactor()
		{
			return new EpDotProofFactor();
		}
	}

	/// <summary>
	/// New SCs printer: 4 ink
	/// Emitter + Distortion Utility
	/// Runtime version
	/// </summary>
	internal class EpDotProofRasterBuilderHybrid4EmitterDpUtExternal : DotProofMultiinkRasterBuilder
	{
		public EpDotProofRasterBuilderHybrid4EmitterDpUtExternal(IcpPrintJobPageCalisetHwSettings caliSettings)
		{
			// This is identical to the three-ink builder except for RASTER_EMITTER_EP_DPU4k.
			this.CreateRaster(RasterType.RASTER_EMITTER_EP_DPU4k, caliSettings,
				CreateGradationsExternal(caliSettings),
				CreateDistortionsExternal(caliSettings.Printmode as ICapExternalDistortions), null);
		}

		protected virtual IGradations CreateGradationsExternal(IcpPrintJobPageCalisetHwSettings caliSettings)
		{
			return new Gradations2D(
				new GradationLoaderExternal(caliSettings, ProofType.DotProof));
		}

		protected virtual IDistortions CreateDistortionsExternal(ICapExternalDistortions distortions)
		{
			return new DistortionsImproved(new DistortionImpLoaderExternal(distortions, ProofType.DotProof));
		}

		protected virtual IThreshold CreateThresholds(IPattern pattern)
		{
			return pattern.Steps;
		}

		protected override IXml InitDotProofFactor()
		{
			return new EpDotProofFactor();
		}
	}


	/// <summary>
	/// Supplies the fixed XML fragment that every dot-proof builder here returns; the factor is
	/// hard-coded, not read from the settings.
	/// </summary>
	internal class EpDotProofFactor : IXml
	{
		public string ToXml()
		{
			return "<DotProofRandomErrDiffDirectionFactor>46</DotProofRandomErrDiffDirectionFactor>";
		}
	}
}
