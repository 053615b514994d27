/*
 * Print direction stored as a short: Bidir is 1, Unidir is 2; the default value 0 has no name.
 */
using QUARORIO.Tools.Attributes;

namespace QUARORIO.PrnShared.Canon.Api
{
  public enum CnBidir : short
  {
    [QUARORIOLabel("Bidir")]
    Bidir = 1,
    [QUARORIOLabel("Unidir")]
    Unidir = 2
  }
}
