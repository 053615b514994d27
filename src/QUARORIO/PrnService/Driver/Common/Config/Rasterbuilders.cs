/*
 * Concrete raster builders that differ in raster type and in what they hand the raster engine. The
 * builder without external data creates a plain Contone raster. The contone builder adds
 * gradations and distortions to the gradation XML. The dot-proof builder defaults to a stochastic
 * raster and adds gradations, distortions, a dot-proof factor, a proof style and optional
 * thresholds. Each one creates the raster first and runs calibration setup last.
 */
using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Common.Config
{
	public class ContoneRasterNoExternalBuilder : RasterBuilder
	{
        protected void CreateRaster(IcpPrintJobPageCalisetHwSettings caliSettings)
		{
			SetRasterLib(new RasterLib(RasterType.Contone,
					caliSettings.ChannelCount.InputChannels,
					caliSettings.Printmode.OutputBitDepth));
			SetupRasterForCali(caliSettings);
		}
	}

	/// <summary>
	/// Summary description for ContoneRasterBuilder.
	/// </summary>
	public class ContoneRasterBuilder : RasterWithGradationBuilder
	{
        protected void CreateRaster(IcpPrintJobPageCalisetHwSettings caliSettings,IGradations gradations, IDistortions distortions)
		{
            // The default raster type here is Contone.
            CreateRaster(RasterType.Contone, caliSettings, gradations, distortions);
		}

        /// <summary>
        /// The parts are added before SetRasterLib because that call composes the gradation XML;
        /// null gradations or distortions are skipped by the composer.
        /// </summary>
        protected void CreateRaster(RasterType rasterType, IcpPrintJobPageCalisetHwSettings caliSettings, IGradations gradations, IDistortions distortions)
        {
            _rasterXml.AddXmlPart(gradations);
            _rasterXml.AddXmlPart(distortions);

            SetRasterLib(new RasterLib(rasterType, caliSettings.ChannelCount.InputChannels,
                                       caliSettings.Printmode.OutputBitDepth));
            SetupRasterForCali(caliSettings);
        }
	}

	/// <summary>
	/// Summary description for DotproofMultiinkRasterBuilder.
	/// </summary>
	public class DotProofMultiinkRasterBuilder : RasterWithGradationBuilder
	{
        protected void CreateRaster(IcpPrintJobPageCalisetHwSettings caliSettings, IGradations gradations, IThreshold thresholds)
		{
			CreateRaster(caliSettings, gradations, null, thresholds);
		}

        protected void CreateRaster(IcpPrintJobPageCalisetHwSettings caliSettings, IGradations gradations, IDistortions distortions, IThreshold thresholds)
		{
            CreateRaster(RasterType.Stochastic, caliSettings, gradations, distortions, thresholds);
		}

        /// <summary>
        /// _rasterXml keeps its parts across calls, so a second CreateRaster on one instance adds
        /// its parts after the earlier ones.
        /// </summary>
        protected void CreateRaster(RasterType rasterType, IcpPrintJobPageCalisetHwSettings caliSettings, IGradations gradations, IDistortions distortions, IThreshold thresholds)
        {
            _rasterXml.AddXmlPart(gradations);
            _rasterXml.AddXmlPart(distortions);
            _rasterXml.AddXmlPart(InitDotProofFactor());
            _rasterXml.AddXmlPart(CreateProofStyle());

            SetRasterLib(new RasterLib(rasterType, caliSettings.ChannelCount.InputChannels, caliSettings.Printmode.OutputBitDepth));

            // Thresholds go into the raster's COM object after it is created and before
            // calibration setup; when none are given this step is skipped.
            if (thresholds != null)
            {
                SetupIRaster4Cali.DoSetupThresholds(Rasterizer.ComObject, thresholds.Thresholds);
            }

            SetupRasterForCali(caliSettings);
        }

        protected virtual IXml CreateProofStyle()
		{
			return new DotProofStyle();
		}

        /// <summary>
        /// Returns null here, which the composer ignores, so no dot-proof factor is sent unless a
        /// subclass overrides it.
        /// </summary>
        protected virtual IXml InitDotProofFactor()
        {
            // overwrite if needed 
            return null; 
        }

        protected virtual IDistortions CreateDistortions()
        {
            // overwrite if needed 
            return null; 
        }

	    /// <summary>
	    /// Fixed XML part that always gives ProofStyle the value 1.
	    /// </summary>
	    private class DotProofStyle : IXml
	    {
	        #region IXml Members

	        public string ToXml()
	        {
	            return "<ProofStyle>1</ProofStyle>";
	        }

	        #endregion
	    }
	}
}
