/*
 * Keeps each pooled printer's database status in step with the product license check.
 * UpdatePrinterLicenseStatus does its work at most once per 15-second interval. It first drops
 * cached entries for printers no longer in PrinterPool and skips printers the database reports
 * offline. An unlicensed printer is set to Error with the no-license message. A licensed printer
 * whose last recorded outcome was unlicensed has its Error cleared to Ok. _licences remembers the
 * last outcome per printer ID, and PrinterPool must be set before the first update.
 */
using System;
using System.Collections.Generic;

using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common.Db;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Properties;
using QUARORIO.PrnShared.Uitls;
using CPTools.ProductInfo;

namespace QUARORIO.PrnService.Driver.Common
{
  public class PrinterLicensePool
  {
    private DateTime _lastLicenseCheck;
    private readonly TimeSpan _checkInterval = new TimeSpan(0, 0, 15);
    private Dictionary<Guid, bool> _licences = new Dictionary<Guid, bool>();

    private IPrinterPool _pool;
    public IPrinterPool PrinterPool { get { return _pool; } set { _pool = value; } }

    public void UpdatePrinterLicenseStatus(IDbAdapter db)
    {
      // _lastLicenseCheck starts at DateTime's default value, so the first call always runs the
      // check.
      if (DateTime.Now - _lastLicenseCheck > _checkInterval)
      {
        SyncRemovedPrinters();

        foreach (IInstalledPrinter printer in PrinterPool.Printers.Values)
        {
          if (db.GetPrinterStatus(printer.PrinterID) == StatusID.Offline)
            continue;

          // The outcome recorded on the previous pass; printers not seen before count as licensed.
          bool hadAccess = GetPrinterLicense(printer);

          SetPrinterLicense(printer, hadAccess);

          if (!ProductInfoSingleton.ProductInfo.CheckPrinter(printer.PrinterID))
          {
            db.SetPrinterStatus(printer.PrinterID, StatusID.Error, Resources.No_Printer_License);
            SetPrinterLicense(printer, false);
            continue;
          }
          
          // Only an Error on a printer that previously failed the license check is cleared. An
          // Error with another cause on a printer that stayed licensed is left in place.
          if (db.GetPrinterStatus(printer.PrinterID) == StatusID.Error && !hadAccess)
          {
            db.SetPrinterStatus(printer.PrinterID, StatusID.Ok, string.Empty);
          }

          SetPrinterLicense(printer, true);
        }

        _lastLicenseCheck = DateTime.Now;
      }
    }

    private void SyncRemovedPrinters()
    {
      var removed = new List<Guid>();
      foreach (var guid in _licences.Keys)
        if (!PrinterPool.Printers.ContainsKey(guid))
          removed.Add(guid);
      // Removals are collected first because a Dictionary cannot be modified while its keys are
      // being enumerated.
      Array.ForEach(removed.ToArray(), guid => _licences.Remove(guid));
    }

    private void SetPrinterLicense(IInstalledPrinter printer, bool hasLicense)
    {
      if (_licences.ContainsKey(printer.PrinterID))
      {
        _licences[printer.PrinterID] = hasLicense;
      }
      else
      {
        _licences.Add(printer.PrinterID, hasLicense);
      }
    }

    private bool GetPrinterLicense(IInstalledPrinter printer)
    {
      return !_licences.ContainsKey(printer.PrinterID) ? true : _licences[printer.PrinterID];
    }
  }
}
