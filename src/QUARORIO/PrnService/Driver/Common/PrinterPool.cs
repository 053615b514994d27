/*
 * Holds the installed printers keyed by printer ID in one dictionary; callers add and remove
 * entries through the returned reference.
 */
using System;
using System.Collections.Generic;

using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Common
{
  public class PrinterPool : Api.IPrinterPool
  {
    public IDictionary<Guid, IInstalledPrinter> Printers
    {
      get { return printers; }
    }

    private IDictionary<Guid, IInstalledPrinter> printers = new Dictionary<Guid, IInstalledPrinter>();
  }
}
