/*
 * Defines two int enums of Roland VersaCamm color modes, each member tagged with a QUARORIOLabel
 * text. In RlColorModeEnum, members 0 to 13 also name the Resources class as ResourceType and give
 * a SearchValue, while 15 to 22 give only the label. RlColorModeEnumShortDesc repeats the numbers
 * 0 to 13 with its own labels and adds 14, so a value passes from one enum to the other by casting
 * its number.
 */
using System.Diagnostics.CodeAnalysis;

using QUARORIO.Tools.Attributes;

using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnShared.Roland.VersaCamm.Capabilities
{
    /// <summary>
    /// The numbers are stored values and must match RlColorModeEnumShortDesc.
    /// </summary>
    public enum RlColorModeEnum
    {
        [QUARORIOLabel("CMYKLcLm", ResourceType = typeof(Resources), SearchValue = "CMYKLcLm")]
        CMYKLcLm = 0,
        [QUARORIOLabel("CMYKLcLmReverse", ResourceType = typeof(Resources), SearchValue = "CMYKLcLmReverse")]
        CMYKLcLmReverse = 1,
        /// <summary>
        /// Labels list the components in the order of the member name, so CMYKLcLmWhite is
        /// "CMYKLcLm|W" and WhiteCMYKLcLm is "W|CMYKLcLm". The search value spells out the member
        /// name.
        /// </summary>
        [QUARORIOLabel("CMYKLcLm|W", ResourceType = typeof(Resources), SearchValue = "CMYKLcLmWhite")]
        CMYKLcLmWhite = 2,
        [QUARORIOLabel("W|CMYKLcLm", ResourceType = typeof(Resources), SearchValue = "WhiteCMYKLcLm")]
        WhiteCMYKLcLm = 3,
        [QUARORIOLabel("CMYKLcLm|Metallic", ResourceType = typeof(Resources), SearchValue = "CMYKLcLmMt")]
        CMYKLcLmMt = 4,
        /// <summary>
        /// The search value uses an underscore where the label has parentheses:
        /// "CMYKLcLmMt_Blended" against "CMYKLcLmMt(Blended)".
        /// </summary>
        [QUARORIOLabel("CMYKLcLmMt(Blended)", ResourceType = typeof(Resources), SearchValue = "CMYKLcLmMt_Blended")]
        CMYKLcLmMt_Blended = 5,
        [QUARORIOLabel("White", ResourceType = typeof(Resources), SearchValue = "White")]
        White = 6,
        [QUARORIOLabel("WhiteReverse", ResourceType = typeof(Resources), SearchValue = "WhiteReverse")]
        WhiteReverse = 7,
        /// <summary>
        /// The member is named Mt, but its label and its search value both read "Metallic".
        /// </summary>
        [QUARORIOLabel("Metallic", ResourceType = typeof(Resources), SearchValue = "Metallic")]
        Mt = 8,
        [QUARORIOLabel("CMYKLcLm|White|Metallic", ResourceType = typeof(Resources), SearchValue = "CMYKLcLmWhiteMt")]
        CMYKLcLmWhiteMt = 9,
        [QUARORIOLabel("CMYKLcLm|Metallic|White", ResourceType = typeof(Resources), SearchValue = "CMYKLcLmMtWhite")]
        CMYKLcLmMtWhite = 10,
        [QUARORIOLabel("CMYKLcLmLk", ResourceType = typeof(Resources), SearchValue = "CMYKLcLmLk")]
        CMYKLcLmLk = 11,
        [QUARORIOLabel("CMYKLcLmLk|W", ResourceType = typeof(Resources), SearchValue = "CMYKLcLmLkWhite")]
        CMYKLcLmLkWhite = 12,
        [QUARORIOLabel("W|CMYKLcLmLk", ResourceType = typeof(Resources), SearchValue = "WhiteCMYKLcLmLk")]
        WhiteCMYKLcLmLk = 13,

        // Appended from 15 on, because 14 is RlColorModeEnumShortDesc.WhiteHD.
        [QUARORIOLabel("White|Color")]
        WhiteAndColor = 15,
        /// <summary>
        /// Like WhiteAndColor above it, this member and every later one passes only the label text,
        /// with no ResourceType or SearchValue.
        /// </summary>
        [QUARORIOLabel("Silver")]
        Silver = 16,
        [QUARORIOLabel("Silver (Blended)")]
        SilverBlended = 17,
        [QUARORIOLabel("Color|W (Opaque)")]
        Color_W_Opaque = 18,
        [QUARORIOLabel("Color|W (Transparent)")]
        Color_W_Transparent = 19,
        [QUARORIOLabel("Color|S (Opaque)")]
        Color_S_Opaque = 20,
        [QUARORIOLabel("Color|GW")]
        Color_GW = 21,
        [QUARORIOLabel("Color|WW")]
        Color_WW = 22
    }

        
    /// <summary>
    /// Values 0 to 13 mirror RlColorModeEnum. WhiteHD = 14 exists only here, so casting 14 to
    /// RlColorModeEnum gives an undefined value.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Underlying type defined int by design")]
    public enum RlColorModeEnumShortDesc
    {
        /// <summary>
        /// Some numbers carry different labels here than in RlColorModeEnum. For example, 6 reads
        /// "White Only" here and "White" there, so the enum a value is cast to decides which label
        /// text it gets.
        /// </summary>
        [QUARORIOLabelAttribute("CMYKLcLm")]
        CMYKLcLm = 0,
        [QUARORIOLabelAttribute("CMYKLcLm Reverse")]
        CMYKLcLmReverse = 1,
        [QUARORIOLabelAttribute("CMYKLcLm|W")]
        CMYKLcLmWhite = 2,
        [QUARORIOLabelAttribute("W|CMYKLcLm")]
        WhiteCMYKLcLm = 3,
        [QUARORIOLabelAttribute("CMYKLcLm|Mt")]
        CMYKLcLmMt = 4,
        [QUARORIOLabelAttribute("CMYKLcLmMt(Blended)")]
        CMYKLcLmMt_Blended = 5,
        [QUARORIOLabelAttribute("White Only")]
        White = 6,
        [QUARORIOLabelAttribute("White Only Reverse")]
        WhiteReverse = 7,
        [QUARORIOLabelAttribute("Metallic Only")]
        Mt = 8,
        [QUARORIOLabelAttribute("CMYKLcLm|W|Mt")]
        CMYKLcLmWhiteMt = 9,
        [QUARORIOLabelAttribute("CMYKLcLm|Mt|W")]
        CMYKLcLmMtWhite = 10,
        [QUARORIOLabelAttribute("CMYKLcLmLk")]
        CMYKLcLmLk = 11,
        [QUARORIOLabelAttribute("CMYKLcLmLk|W")]
        CMYKLcLmLkWhite = 12,
        [QUARORIOLabelAttribute("W|CMYKLcLmLk")]
        WhiteCMYKLcLmLk = 13,
        [QUARORIOLabelAttribute("White HD Only")]
        WhiteHD = 14
    }
}
