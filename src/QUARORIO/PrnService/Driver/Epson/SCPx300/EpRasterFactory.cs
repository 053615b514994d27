/*
 * Specializes the Epson raster factory for this printer family by choosing the dot-proof raster
 * builder, resetting pre-scale factors in dot-proof mode and supplying no pattern. The builder
 * choice depends on a config flag and the print mode id.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Epson.SCPx300.Capabilities;
using System;
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.Epson.SCPx300
{
	internal class EpRasterFactory :  Epson.EpRasterFactory
	{
		public EpRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType) : base(caliSettings, proofType)
		{

		}

		protected override Api.IRasterObjContainer CreateDotProofRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings)
					{
			// The config flag or a matching print mode selects the four-emitter builder; anything
			// else gets the three-emitter one.
			if (AssemblyConfig.Instance.NewEpsonDotProofScpx500 || NeedsImprovedDotProofedRaster(caliSettings.Printmode.Id))
			{
				return new EpDotProofRasterBuilderHybrid4EmitterDpUtExternal(caliSettings);
			}

			return new EpDotProofRasterBuilderHybrid3EmitterDpUtExternal(caliSettings);
		}

		private bool NeedsImprovedDotProofedRaster(Guid id)
		{
			// Only these two ids return true.
			if (id == new Guid("9dbdc349-24c7-4965-bcc4-add119d823f5") || id == new Guid("b7864d04-2adb-4e52-9ccc-3dd6e79bec64"))
			{
				return true;
			}
			return false;
			}

		protected override void SetScaleFactor(RasterFactoryBase.RasterObj rasterObj)
		{
			base.SetScaleFactor(rasterObj);
			// Runs after the base so these values replace its pre-scale factors.
			if(_caliSettings.Printmode is EpPrintMode pmode && DotProofMode)
			{
				// Adding 0.5 before the cast rounds the processing resolution, so 719.6 becomes
				// 720 and a 1440 halftone resolution gives 2.
				rasterObj.PreScaleX = pmode.HtResolutionH / (int)(pmode.ProcessingResolutionDpi(_proofType) + 0.5);
				rasterObj.PreScaleY = pmode.HtResolutionV / (int)(pmode.ProcessingResolutionDpi(_proofType) + 0.5);
				}
		}

		protected override Common.IPattern CreatePattern()
				{
			return null;
		}

	}
}
