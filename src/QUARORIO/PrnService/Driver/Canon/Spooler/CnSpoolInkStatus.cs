using QUARORIO.PrnService.Driver.Api;

namespace QUARORIO.PrnService.Driver.Canon.Spooler
{
    /// <summary>
    /// InkStatus represents the status details informing about the inks available for a printer.
    /// </summary>
    public class CnSpoolInkStatus : CnSpoolStatusRequest
    {
    }
}
