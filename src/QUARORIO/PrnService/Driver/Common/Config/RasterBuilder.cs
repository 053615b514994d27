/*
 * Base for raster builders. A subclass creates a RasterLib, keeps its raster container through
 * SetRasterLib, then calls SetupRasterForCali to load the calibration file and an optional channel
 * map into the raster's COM object. SetRasterLib has to come first, since the calibration step
 * uses the stored container.
 */
using System.IO;
using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.Shared.Tools;

namespace QUARORIO.PrnService.Driver.Common.Config
{
	/// <summary>
	/// Summary description for RasterBuilder.
	/// </summary>
	public abstract class RasterBuilder : IRasterObjContainer
	{
		protected Container4IRaster _raster;

		public Container4IRaster Rasterizer
		{
			get
			{
				return _raster;
			}
		} 

		protected virtual void SetRasterLib(RasterLib rasterLib)
		{
            _raster = rasterLib.Raster;
		}

        protected virtual string CreateChannelMap(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // A channel map exists only when the settings implement ICapChannelConfig and name a
            // config file; the whole file text is returned then, and null otherwise.
            if (caliSettings is ICapChannelConfig)
            {
                ICapChannelConfig chConfig = caliSettings as ICapChannelConfig;

                if (chConfig.ConfigFile != null)
                {
                    using (Stream stream = ExternalFileReader.ReadFile(chConfig.ConfigFile.Id))
                        return new StreamReader(stream).ReadToEnd();                    
                }
            }
            
            return null;
        }

		protected void SetupRasterForCali(IcpPrintJobPageCalisetHwSettings caliSettings)
		{ 
            // A false result is not raised as an error; it only clears the raster's gradation.
            if (!SetupIRaster4Cali.DoSetupIRasterLinearization(_raster.ComObject, 
                 caliSettings.CalibrationFileName, CreateChannelMap(caliSettings)))
            {
                _raster.SetGradationNull();
            }
		}
    }
}
