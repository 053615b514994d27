/*
 * Orders PrinterBase objects by PrinterName using the culture-sensitive string.CompareTo; since
 * Compare is implemented explicitly, it is reachable only through IComparer<PrinterBase>.
 */
using System.Runtime.InteropServices;
using System.Collections.Generic;
using QUARORIO.CP.Printer;

namespace QUARORIO.CPTypes.CommonComparer
{
    [GuidAttribute("7558671F-D784-4396-88C8-004EAB3F5754")]
    public class PrinterNameComparer : IComparer<PrinterBase>
    {              
        int IComparer<PrinterBase>.Compare(PrinterBase x, PrinterBase y)
        {
            return x.PrinterName.CompareTo(y.PrinterName);
        }
    }   
}
