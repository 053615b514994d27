namespace QUARORIO.PrnShared.Api.Printer
{
  /// <summary>
  /// Paper dimensions and table height reported by the printer.
  /// </summary>
  interface IPaperStatus
  {
    /// <summary>
    /// The width of the paper
    /// </summary>
    int PaperSizeWidth { get; }

    /// <summary>
    /// The length of the paper
    /// </summary>
    int PaperSizeHeight { get; }

    /// <summary>
    /// The thickness of the paper. The more thick, the lower is better printing quality.
    /// </summary>
    int TableHeight { get; }
  }
}
