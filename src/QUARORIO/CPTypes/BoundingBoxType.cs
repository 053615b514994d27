/*
 * Page boxes ArtBox, BleedBox, CropBox, MediaBox and TrimBox, plus None; each has a localized
 * label whose resource key equals its name, and values follow declaration order, so ArtBox is 0
 * and None is 5.
 */
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CPTypes
{
  public enum BoundingBoxType
  {
    [QUARORIOLabel("ArtBox", SearchValue = "ArtBox", ResourceType = typeof(Properties.Resources))]
    ArtBox,
    [QUARORIOLabel("BleedBox", SearchValue = "BleedBox", ResourceType = typeof(Properties.Resources))]
    BleedBox,
    [QUARORIOLabel("CropBox", SearchValue = "CropBox", ResourceType = typeof(Properties.Resources))]
    CropBox,
    [QUARORIOLabel("MediaBox", SearchValue = "MediaBox", ResourceType = typeof(Properties.Resources))]
    MediaBox,
    [QUARORIOLabel("TrimBox", SearchValue = "TrimBox", ResourceType = typeof(Properties.Resources))]
    TrimBox,
    [QUARORIOLabel("None", SearchValue = "None", ResourceType = typeof(Properties.Resources))]
    None
  }
}
