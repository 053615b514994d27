using QUARORIO.PrnService.Driver.Api;

namespace QUARORIO.PrnService.Driver.Canon.Spooler
{
    /// <summary>
    /// Media Integration Status represents the status details informing about the media available in printer.
    /// </summary>
    public class CnSpoolMediaIntegrationStatus : CnSpoolStatusRequest
    {
    }
}
