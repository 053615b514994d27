/*
 * Exposes a list of font names through one getter.
 */
using System.Collections.Generic;

namespace BasicTools.Font
{
  public interface ISystemFontNames
  {
    List<string> Fonts { get; }
  }
}
