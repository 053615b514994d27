/*
 * Builds the VersaCamm print job on the shared base. It supplies the job language and raster
 * factory, and after the base settings are applied it makes the first page's colour mode match the
 * layer job.
 */
using QUARORIO.PrnService.Driver.Roland.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Roland.VersaCamm;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnService.Driver.Roland.VersaCamm
{
    class RlHwPrintJob : RlHwPrintJobBase
    {
        protected override RlPrinterJobLanguageBase CreateJobLanguage()
        {
            return new RlPrinterJobLanguage();
        }

        protected override IRasterFactory CreateRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            return new RlRasterFactory(caliSettings, proofType);
        }

        public override void UpdateHwSettingsInJob(IcpPrintJob job)
        {
            // The base runs first, so the ColorMode copied below is the last value this method
            // writes to that field.
            base.UpdateHwSettingsInJob (job);
            if (_layerJob == null)
            {
                return;
            }

            // Only page 0 is updated; any other pages in HwPageSettings keep what the base set.
            RlCpPrintJobPageCalisetHwSettings hwSettings = (job.HwSettings.HwPageSettings[0].HwCalisetSettings as RlCpPrintJobPageCalisetHwSettings);
            RlCpPrintJobPageCalisetHwSettings layerHwSettings = _layerJob.HwCalisetSettings as RlCpPrintJobPageCalisetHwSettings;

            hwSettings.ColorMode = layerHwSettings.ColorMode;
		}
	}
}
