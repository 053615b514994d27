/*
 * Serializable CpActionBase subclass implementing IcpStatusRequest; it adds no members.
 */
using System;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Printer
{
    [Serializable]
    public class PrinterRequestStatus: CpActionBase, IcpStatusRequest
    {
    }
}
