/*
 * Declares the callback through which a handler can adjust a printer's default settings.
 */
using QUARORIO.CP.Calibration;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;

namespace QUARORIO.CPTypes
{
  public delegate void ModifyDefaultPrinterSettings(PrinterBase printer);
}
