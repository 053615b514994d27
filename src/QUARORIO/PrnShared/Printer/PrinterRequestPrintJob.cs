/*
 * Serializable CpPrintJobBase subclass that adds no members of its own.
 */
using System;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Printer
{
    [Serializable]
    public class PrinterRequestPrintJob : CpPrintJobBase
    {
    }
}
