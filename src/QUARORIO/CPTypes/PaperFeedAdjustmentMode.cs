/*
 * How paper feed is adjusted: by evaluating printed test images or by measuring with a ruler;
 * Default has no label.
 */
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes
{
  public enum PaperFeedAdjustmentMode
  {
    [QUARORIOLabel("Evaluate Test Images", SearchValue = "EvaluateTestImages", ResourceType = typeof(Properties.Resources))]
    EvaluateTestImages,

    [QUARORIOLabel("Measure with a Ruler", SearchValue = "MeasureWithRuler", ResourceType = typeof(Properties.Resources))]
    MeasureWithRuler,
    Default
  }
}
