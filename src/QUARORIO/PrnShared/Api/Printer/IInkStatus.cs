/*
 * Reports one ink's color together with its level as an integer.
 */
using QUARORIO.CP.Printer;

namespace QUARORIO.PrnShared.Api.Printer
{
  public interface IInkStatus
  {
    InkColorEnum Color { get; }

    int Level { get; }
  }
}
