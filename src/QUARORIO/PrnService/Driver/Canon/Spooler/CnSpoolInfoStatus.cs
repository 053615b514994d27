using QUARORIO.PrnService.Driver.Api;

namespace QUARORIO.PrnService.Driver.Canon.Spooler
{
    /// <summary>
    /// InfoQuery is a status details request informing about the print device accompany its ID and providing details.
    /// </summary>
    public class CnSpoolInfoStatus : CnSpoolStatusRequest
    {
    }
}
