/*
 * Static checks for whether colour values contain a layer entry of a given ink, named by strings
 * such as "devu::white". Every public check ends in HasLayerInk for a single ColorVal, which
 * matches only ColorValForLayer instances whose Ink equals the name exactly; the list form tries
 * each element. Silver counts as either "devu::silver" or "devu::silverblended".
 */
using System.Collections.Generic;

using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.ColorDefinition
{
   public class ColorContextTool
   {
      /// <summary>
      /// Colour space of a colourised PDF source in extended CMYK: the four process colours plus N
      /// further inks (such as white).
      /// </summary>
      public const string CmykPlusNSpaceStr = "CMYK+N";

      /// <summary>
      /// The definition itself must not be null; its ColorVal list may be, which gives false.
      /// </summary>
      public static bool HasGlossInk(IColorDefinition col)
      {
         return HasLayerInk(col.ColorVal, "devu::gloss");
      }

      public static bool HasSilverInk(IColorDefinition col)
      {
         return HasLayerInk(col.ColorVal, "devu::silver") || HasLayerInk(col.ColorVal, "devu::silverblended");
      }

      public static bool HasWhiteInk(IColorDefinition col)
      {
         return HasLayerInk(col.ColorVal, "devu::white");
      }

      public static bool HasInk(IColorDefinition col, string ink)
      {
         return HasLayerInk(col.ColorVal, ink);
      }
      public static bool HasWhiteLayerInk(IList<ColorVal> cv)
      {
         return HasLayerInk(cv, "devu::white");
      }

      public static bool HasWhiteLayerInk(ColorVal cv)
      {
         return HasLayerInk(cv, "devu::white");
      }

      public static bool HasSilverLayerInk(ColorVal cv)
      {
         return HasLayerInk(cv, "devu::silver") || HasLayerInk(cv, "devu::silverblended");
      }

      /// <summary>
      /// A null list gives false, and the loop stops at the first matching element.
      /// </summary>
      public static bool HasLayerInk(IList<ColorVal> cv, string ink)
      {
         if (cv == null)
         {
            return false;
         }

         bool result = false;
         foreach (ColorVal c in cv)
         {
            if (HasLayerInk(c, ink))
            {
               result = true;
               break;
            }
         }
         return result;
      }

      public static bool HasLayerInk(ColorVal cv, string ink)
      {
         bool result = false;
         // String == compares ordinally and case-sensitively, so "devu::White" does not match.
         if (cv is ColorValForLayer && (cv as ColorValForLayer).Ink == ink)
         {
            result = true;
         }
         return result;
      }
   }
}
