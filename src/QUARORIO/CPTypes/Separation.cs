/*
 * How colors are split into separation files, or left at the default.
 */
namespace QUARORIO.CPTypes
{
  public enum Separation
  {
    AllToCmykSepFiles,
    AllToRgbSepFiles,
    AllSep,
    AllToDefault
  }
}
