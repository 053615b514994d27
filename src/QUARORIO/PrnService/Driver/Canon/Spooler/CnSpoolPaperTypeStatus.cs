using System;
using QUARORIO.PrnService.Driver.Api;

namespace QUARORIO.PrnService.Driver.Canon.Spooler
{
    /// <summary>
    /// Paper Type Status represents the status details informing about the paper type available in printer.
    /// </summary>
    public class CnSpoolPaperTypeStatus : CnSpoolStatusRequest
    {
    }
}
