/*
 * Serializable CpActionBase subclass marked as an IcpStatusRequest; it adds no members.
 */
using System;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Printer
{
    [Serializable]
    public class PrinterRequestInkSet : CpActionBase, PrnShared.Api.CpAction.IcpStatusRequest
    {
    }
}
