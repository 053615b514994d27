/*
 * Placement of text and image, with explicit values 0, 1, 2, 4 and 8, Overlay being 0.
 */
namespace QUARORIO.CPTypes
{
  public enum QuarorioTextImageRelation
  {
    Overlay = 0,
    ImageAboveText = 1,
    TextAboveImage = 2,
    ImageBeforeText = 4,
    TextBeforeImage = 8 
  }
}
