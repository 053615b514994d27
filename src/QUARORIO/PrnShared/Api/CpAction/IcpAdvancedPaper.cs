using QUARORIO.CPTypes.Printer;

namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// Printer specific paper settings of a job, identified by the paper type.
  /// </summary>
  public interface IcpAdvancedPaper : IAdvancedPaperLegacy
  {
  }
}
