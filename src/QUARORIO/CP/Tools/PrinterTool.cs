/*
 * Copies a printer array into a new list and sorts that list by PrinterName using
 * string.CompareTo, which orders names by the current culture.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Tools;

namespace QUARORIO.CP.Tools
{
   public class PrinterTool
    {
        public static List<PrinterBase> GetPrinterListSortedByName(PrinterBase[] allPrinters)
        {
            var allPrinterSet = new List<PrinterBase>();
            for (int i=0; i<allPrinters.Length; i++)
            {
                PrinterBase p1 = allPrinters[i];
                allPrinterSet.Add(p1);

            }
            // List.Sort is not stable, so printers with equal names may appear in any relative
            // order.
            allPrinterSet.Sort(delegate(PrinterBase p1, PrinterBase p2)
               {
                   return p1.PrinterName.CompareTo(p2.PrinterName);
               }
                );

            return allPrinterSet;
        }

     
    }
}
