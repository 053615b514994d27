/*
 * Imported jobs with a large paper size either keep their original placement or are placed
 * automatically; both options carry localized labels.
 */
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes
{
  public enum ImportBigPaperSizeJobHandlings
  {
    [QUARORIOLabel("Keep original placement", SearchValue = "KeepOriginalPlacement", ResourceType = typeof(Properties.Resources))]
    KeepOriginalPlacement,

    [QUARORIOLabel("Use Autoplacement", SearchValue = "UseAutoplacement", ResourceType = typeof(Properties.Resources))]
    UseAutoplacement
  }
}
