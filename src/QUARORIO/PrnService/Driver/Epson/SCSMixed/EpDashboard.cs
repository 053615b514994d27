using QUARORIO.PrnShared.Epson.EMX;
using QUARORIO.PrnShared.Epson.SCS;

namespace QUARORIO.PrnService.Driver.Epson.SCSMixed
{
    /// <summary>
    /// The dashboard of one printer, bound to its IP address. It carries the printer's local data
    /// (custom paper settings, MPS and mechanical names) as last reported by the printer; a
    /// printer that has reported nothing yet gives empty local data.
    /// </summary>
    public class EpDashboard : EpDashboardManaged
    {
        private readonly string _printerIp;
        private readonly EpPrinterLocalData _localData = new EpPrinterLocalData();

        public EpDashboard(string printerIp)
        {
            _printerIp = printerIp;
        }

        public string PrinterIp
        {
            get { return _printerIp; }
        }

        public EpPrinterLocalData LocalData
        {
            get { return _localData; }
        }
    }
}
