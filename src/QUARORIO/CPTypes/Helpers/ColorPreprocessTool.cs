/*
 * Builds and updates the two color preprocess chains an image holds, one for ColorTune and one for
 * LiveWire. SetColorPreProcess runs the ColorTune setter and then the LiveWire setter, and each
 * one works only on its own image property. Each setter does one of three things: it builds a new
 * chain from the color management's preprocess set, builds a default chain when the image has
 * none, or re-keys the chain it already has. CreatePreProcess makes one keyed node for a single
 * color space. For csMulti it links CMYK, RGB, Gray and LAB nodes through AddPreProcess, which
 * sets each node's nextItem to the node it created.
 */
using System.Diagnostics;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.Types;

namespace QUARORIO.CPTypes.Helpers
{
    /// <summary>
    /// Tool to manipulae pre-process objects of images
    /// </summary>
    public class ColorPreprocessTool
    {
        /// <summary>
        /// These keys are stored on each node as its color space; ChangePreProcessColorSpace
        /// changes only this key on an existing node.
        /// </summary>
        private const string CMYK_STR = "cmyk";
        private const string RGB_STR = "rgb";
        private const string GRAY_STR = "gray";
        private const string LAB_STR = "lab";

        /// <summary>
        /// Sets the color pre process(ColorTune and LiveWire) according to given color space and color management.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="cs">The cs.</param>
        /// <param name="colorManagement">The color management.</param>
        public static void SetColorPreProcess(IImage image, ColorSpace cs, IColorManagement colorManagement)
        {
            // A null image leaves everything unchanged, as the two setters below also do.
            if (image == null) return;

            SetColorPreProcessCT(image, cs, colorManagement);
            SetColorPreProcessLW(image, cs, colorManagement);
        }

        /// <summary>
        /// Sets the color preprocess ColorTune.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="cs">The cs.</param>
        /// <param name="colorManagement">The color management.</param>
        public static void SetColorPreProcessCT(IImage image, ColorSpace cs, IColorManagement colorManagement)
        {
            if (image == null) return;

            // When a set is present it wins: the chain is rebuilt on every call and any existing
            // ColorPreprocess is replaced.
            if (colorManagement != null && colorManagement.CTPreprocessSet != null)
            {
                image.ColorPreprocess = CreatePreProcess(cs, null, colorManagement.CTPreprocessSet);
            }
            else if (image.ColorPreprocess == null)
            {
                // There is no set and no chain yet, so a default chain is built from the key
                // strings alone.
                image.ColorPreprocess = CreatePreProcess(cs, null, null);
            }
            else
            {
                // The existing object is kept and only re-keyed. For csMulti its tail is rebuilt,
                // and because the set is null the new nodes are built by name.
                ChangePreProcessColorSpace(image.ColorPreprocess, cs, null);
            }
        }

        /// <summary>
        /// Sets the color preprocess LiveWire.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="cs">The cs.</param>
        /// <param name="colorManagement">The color management.</param>
        public static void SetColorPreProcessLW(IImage image, ColorSpace cs, IColorManagement colorManagement)
        {
            if (image == null) return;

            // Follows the same three cases as the ColorTune setter, but uses LWPreprocessSet and
            // ColorPreprocessForLW.
            if (colorManagement != null && colorManagement.LWPreprocessSet != null)
            {
                image.ColorPreprocessForLW = CreatePreProcess(cs, null, colorManagement.LWPreprocessSet);
            }
            else if (image.ColorPreprocessForLW == null)
            {
                image.ColorPreprocessForLW = CreatePreProcess(cs, null, null);
            }
            else
            {
                ChangePreProcessColorSpace(image.ColorPreprocessForLW, cs, null);
            }
        }

        /// <summary>
        /// Creates the pre process.
        /// </summary>
        /// <param name="cs">The cs.</param>
        /// <param name="previous">The previous.</param>
        /// <param name="set">The set.</param>
        /// <returns></returns>
        public static IColorPreprocess CreatePreProcess(ColorSpace cs, IColorPreprocess previous, IColorPreprocessSet set)
        {
            // Stays null for csUnknown and for any unlisted value, so a setter may store null on
            // the image.
            IColorPreprocess interfaceResult = null;

            switch (cs)
            {
                case ColorSpace.csCMYK:
                    // With a set, the node comes from the set's entry for this color space and
                    // previous is not used. Without a set, it is built from the key string and
                    // previous.
                    if (set != null)
                    {
                        interfaceResult = new ColorPreprocess(set.CMYK);
                    }
                    else
                    {
                        interfaceResult = new ColorPreprocess(CMYK_STR, previous);
                    }
                    
                    // Key is assigned after construction in both branches, so the node carries
                    // "cmyk" whichever constructor was used.
                    interfaceResult.Key = CMYK_STR;
                    break;
                case ColorSpace.csRGB:
                    if (set != null)
                    {
                        interfaceResult = new ColorPreprocess(set.RGB);
                    }
                    else
                    {
                        interfaceResult = new ColorPreprocess(RGB_STR, previous);
                    }
                    
                    interfaceResult.Key = RGB_STR;
                    break;
                case ColorSpace.csGray:
                    if (set != null)
                    {
                        interfaceResult = new ColorPreprocess(set.Gray);
                    }
                    else
                    {
                        interfaceResult = new ColorPreprocess(GRAY_STR, previous);
                    }
                    
                    interfaceResult.Key = GRAY_STR;
                    break;
                case ColorSpace.csLAB:
                    if (set != null)
                    {
                        interfaceResult = new ColorPreprocess(set.LAB);
                    }
                    else
                    {
                        interfaceResult = new ColorPreprocess(LAB_STR, previous);
                    }
                    
                    interfaceResult.Key = LAB_STR;
                    break;
                case ColorSpace.csMulti:
                    // For csMulti the head is a CMYK node with no previous node.
                    interfaceResult = CreatePreProcess(ColorSpace.csCMYK, null, set);

                    // Each AddPreProcess returns the node it appended, so the nesting builds CMYK
                    // -> RGB -> Gray -> LAB. The CMYK head is what gets returned.
                    AddPreProcess(AddPreProcess(AddPreProcess(interfaceResult, ColorSpace.csRGB, set), ColorSpace.csGray, set), ColorSpace.csLAB, set);
                    break;
                case ColorSpace.csUnknown:
                default:
                    interfaceResult = null;
                    break;
            }

            return interfaceResult;
        }

        /// <summary>
        /// Changes the pre process color space.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="cs">The cs.</param>
        /// <param name="set">The set.</param>
        private static void ChangePreProcessColorSpace(IColorPreprocess target, ColorSpace cs, IColorPreprocessSet set)
        {
            // A null target is ignored.
            if (target == null) return;

            switch (cs)
            {
                case ColorSpace.csCMYK:
                    target.Key = CMYK_STR;
                    break;
                case ColorSpace.csRGB:
                    target.Key = RGB_STR;
                    break;
                case ColorSpace.csGray:
                    target.Key = GRAY_STR;
                    break;
                case ColorSpace.csLAB:
                    target.Key = LAB_STR;
                    break;
                case ColorSpace.csMulti:
                    // The head keeps its identity and is only re-keyed to cmyk.
                    ChangePreProcessColorSpace(target, ColorSpace.csCMYK, set);
                    // New RGB, Gray and LAB nodes replace whatever was linked after the head
                    // through nextItem.
                    AddPreProcess(AddPreProcess(AddPreProcess(target, ColorSpace.csRGB, set), ColorSpace.csGray, set), ColorSpace.csLAB, set);
                    break;
                case ColorSpace.csUnknown:
                default:
                    break;
            }
        }

        /// <summary>
        /// Adds the pre process.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="cs">The cs.</param>
        /// <param name="set">The set.</param>
        /// <returns></returns>
        private static IColorPreprocess AddPreProcess(IColorPreprocess target, ColorSpace cs, IColorPreprocessSet set)
        {
            // Returning null here turns the outer calls of a nested chain into no-ops.
            if (target == null) return null;

            IColorPreprocess result = null;

            switch (cs)
            {
                case ColorSpace.csCMYK:
                case ColorSpace.csRGB:
                case ColorSpace.csGray:
                case ColorSpace.csLAB:
                    // The target becomes previous for the new node, and set decides which
                    // constructor is used.
                    result = CreatePreProcess(cs, target, set);
                    break;
                case ColorSpace.csMulti:
                    // Nesting a multi chain inside a node is not supported, so nothing is
                    // appended.
                    break;
                case ColorSpace.csUnknown:
                default:
                    // Only writes a trace line; the chain is still cut below.
                    Trace.WriteLine("ColorPreprocessTool: Not possible to add ColorPreprocess for unknown color space!");
                    break;
            }

            // This always overwrites nextItem. For csMulti or an unknown space it becomes null,
            // which drops any nodes that followed the target.
            target.nextItem = result;
            return result;
        }
    }
}
