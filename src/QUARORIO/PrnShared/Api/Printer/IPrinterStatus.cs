/*
 * Internal contract that exposes the printer status as a plain integer.
 */
namespace QUARORIO.PrnShared.Api.Printer
{
  interface IPrinterStatus
  {
    int Status { get; }
  }
}
