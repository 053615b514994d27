/*
 * Read-only lower and upper gamut tolerances, plus the color difference metric and calculation
 * space used to judge measured images.
 */
using QUARORIO.BasicTypes.Definitions;

namespace QUARORIO.CPTypes
{
  public interface IMeasureableImageParams
  {
    double GamutLowerTolerance { get; }
    double GamutUpperTolerance { get; }
    ColorDifferenceMetric SelectedDifferenceMethod { get; }
    ColorDifferenceCalculationSpace SelecteDifferenceCalculationSpace { get; }
  }
}
