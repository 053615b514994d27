namespace QUARORIO.PrnShared.Api.Capabilities
{
  /// <summary>
  /// Measurement capabilities of a printer model (a built-in colorimeter); null where the model has none.
  /// </summary>
  public interface ICapMeasurement
  {
  }
}
