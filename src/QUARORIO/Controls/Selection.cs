/*
 * Declares an internal four-value octet order enum and a selection enum that is either None or
 * All.
 */
using QUARORIO.Controls;

namespace QUARORIO.Controls
{
  internal enum OctetSignificance
  {
    First=0,
    Second=1,
    Third=2,
    Fourth=3
  }
  enum Selection
  {
    None = 0,
    All = 1
  }
}
