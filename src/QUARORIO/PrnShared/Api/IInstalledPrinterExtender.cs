/*
 * Extends printer types or instances; the internal mode extension creates a printer's hardware
 * device and its scheduler.
 */
using System;

namespace QUARORIO.PrnShared.Api
{
  public interface IInstalledPrinterExtender
  {
    void ExtendType(Type PrinterType);

    void ExtendInstance(IInstalledPrinter printerInstance);
  }

  interface IInstalledPrinterModeExtension
  {
    IHwDevice CreateHwDevice(IInstalledPrinter printer);

    IPrinterScheduler CreateScheduler(IInstalledPrinter printer);
  }
}
