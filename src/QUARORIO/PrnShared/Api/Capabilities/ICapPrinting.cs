namespace QUARORIO.PrnShared.Api.Capabilities
{
  /// <summary>
  /// Papers and the print modes available for each paper.
  /// </summary>
  public interface ICapPrinting
  {
    /// <summary>
    /// Get the list of available print modes for the given paper
    /// </summary>
    ICapPrintmode[] GetPrintmodes(ICapPaper paper);

    /// <summary>
    /// The list of supported papers
    /// </summary>
    ICapPaper[] Papers { get; }


    /// <summary>
    /// Describes whether copies are made on the host.
    /// </summary>
    ICapCopyCreator CopyCreator { get; }
  }
}
