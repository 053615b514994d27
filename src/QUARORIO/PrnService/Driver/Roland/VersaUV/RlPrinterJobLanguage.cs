/*
 * Job language that adds UV lamp and lamp-position PJL SET commands to the header. Both values
 * come from the print mode after a cast to RlPrintMode.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV
{
  class RlPrinterJobLanguage : RlPrinterJobLanguageBase
  {
    protected override void FillSpecificData(int uvLampIrradiation)
    {
      RlPrintMode printMode = _printMode as RlPrintMode;

      Header.AddCommand("@PJL SET UVLAMP={0}\n", printMode.UVLamp);
      Header.AddCommand("@PJL SET UVLAMPPOSITION={0}\n", printMode.UVLampPosition);
    }
  }
}
