/*
 * Holds the single-letter channel names of each color space as string constants, one group per
 * space.
 */
namespace QUARORIO.Shared.Colors.Constants
{
    public class ColorSpaceComponents
    {
        public const string LabColorSpaceComponentValueL = "L";
        public const string LabColorSpaceComponentValueA = "a";
        public const string LabColorSpaceComponentValueB = "b";

        /// <summary>
        /// Groups reuse letters: "L" here matches the Lab and Luv lightness names, so a name alone
        /// does not tell which space it came from.
        /// </summary>
        public const string LchColorSpaceComponentValueL = "L";
        public const string LchColorSpaceComponentValueC = "c";
        public const string LchColorSpaceComponentValueH = "h";
        
        public const string LuvColorSpaceComponentValueL = "L";
        public const string LuvColorSpaceComponentValueU = "u";
        public const string LuvColorSpaceComponentValueV = "v";

        public const string XyzColorSpaceComponentValueX = "X";
        public const string XyzColorSpaceComponentValueY = "Y";
        public const string XyzColorSpaceComponentValueZ = "Z";

        /// <summary>
        /// These differ from the XYZ names only by case, so "x" and "y" stay distinct from "X" and
        /// "Y" under ordinal string comparison.
        /// </summary>
        public const string xyYColorSpaceComponentValuex = "x";
        public const string xyYColorSpaceComponentValuey = "y";
        public const string xyYColorSpaceComponentValueY = "Y";

        /// <summary>
        /// "C" is uppercase and so distinct from the LCh "c", while "Y" equals the XYZ and xyY "Y".
        /// </summary>
        public const string CmykColorSpaceComponentValueC = "C";
        public const string CmykColorSpaceComponentValueM = "M";
        public const string CmykColorSpaceComponentValueY = "Y";
        public const string CmykColorSpaceComponentValueK = "K";
    }
}
