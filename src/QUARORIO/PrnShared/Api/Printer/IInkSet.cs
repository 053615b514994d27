/*
 * Exposes the status of each ink in an ink set as a list.
 */
using System.Collections.Generic;

namespace QUARORIO.PrnShared.Api.Printer
{
  public interface IInkSet
  {
    List<IInkStatus> InkSetStatus { get; }
  }
}
