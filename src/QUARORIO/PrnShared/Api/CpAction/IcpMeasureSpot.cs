namespace QUARORIO.PrnShared.Api.CpAction
{
  /// <summary>
  /// A measurement spot is a position in an image in which the printer shall print a measurement marker. Actual position of a spot may vary in case of stream device based printers.
  /// A measuring device need to know the accurate relative offset with respect to the axis original taken from measurement driver tool (strip format support).
  /// </summary>
  public interface IcpMeasureSpot
  {
    // index in <cp05t:DeviceSettings... destName=...

    /// <summary>
    /// Index of the measurement spot in the output image.
    /// </summary>
    int Index { get; }

    /// <summary>
    /// Shift related to the output file in X direction in tenths of pt
    /// </summary>
    double OffsetX { get; }

    /// <summary>
    /// Shift related to the output file in Y direction in tenths of pt
    /// </summary>
    double OffsetY { get; }   
  }
}
