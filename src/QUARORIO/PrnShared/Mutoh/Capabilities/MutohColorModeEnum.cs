/*
 * Defines the Mutoh color modes as stored integers, each with label text through an attribute.
 * Values 0 to 17 also carry a ResourceType and a SearchValue string. A second enum gives shorter
 * labels for the values 0 to 17, matched to the first enum by number.
 */
using System.Diagnostics.CodeAnalysis;

using QUARORIO.CPTypes.Properties;

using QUARORIO.Tools.Attributes;

namespace QUARORIO.PrnShared.Mutoh.Capabilities
{
    /// <summary>
    /// Values 10 to 17 repeat the labels and SearchValues of values 2 to 9. A lookup by SearchValue
    /// can therefore match two members, for example "CMYKWhite" gives both 4 and 10. Keep the
    /// numbers stable, because they are the stored values.
    /// </summary>
    public enum MutohColorModeEnum
    {
        /// <summary>
        /// CMYK is 0, so it is the default value of the enum, and a mode field that was never set
        /// reads as CMYK.
        /// </summary>
        [QUARORIOLabel("CMYK", ResourceType = typeof(Resources), SearchValue = "CMYK")]
        CMYK = 0,
        [QUARORIOLabel("CMYKReverse", ResourceType = typeof(Resources), SearchValue = "CMYKReverse")]
        CMYKReverse = 1,
        [QUARORIOLabel("White", ResourceType = typeof(Resources), SearchValue = "White")]
        White = 2,        
        [QUARORIOLabel("WhiteReverse", ResourceType = typeof(Resources), SearchValue = "WhiteReverse")]
        WhiteReverse = 3,
        /// <summary>
        /// The label text and the SearchValue can differ: a search for this mode must use
        /// "CMYKWhite", not "CMYK|W".
        /// </summary>
        [QUARORIOLabel("CMYK|W", ResourceType = typeof(Resources), SearchValue = "CMYKWhite")]
        CMYKWhite = 4,
        [QUARORIOLabel("W|CMYK", ResourceType = typeof(Resources), SearchValue = "WhiteCMYK")]
        WhiteCMYK = 5,
        [QUARORIOLabel("CMYK|M", ResourceType = typeof(Resources), SearchValue = "CMYKMatte")]
        CMYKMatte = 6,
        [QUARORIOLabel("Matte", ResourceType = typeof(Resources), SearchValue = "Matte")]
        Matte = 7,
        [QUARORIOLabel("Gloss", ResourceType = typeof(Resources), SearchValue = "Gloss")]
        Gloss = 8,
        [QUARORIOLabel("Emboss", ResourceType = typeof(Resources), SearchValue = "Emboss")]
        Emboss = 9,
       
		[QUARORIOLabel("CMYK|W", ResourceType = typeof(Resources), SearchValue = "CMYKWhite")]
        CMYKWhiteWhite = 10,
        [QUARORIOLabel("W|CMYK", ResourceType = typeof(Resources), SearchValue = "WhiteCMYK")]
        WhiteWhiteCMYK = 11,
        /// <summary>
        /// This has its own "WhiteHD" label and search value. It is the only value from 10 to 17
        /// that a SearchValue lookup reaches without also matching a lower member: 10, 11 and 13 to
        /// 17 share strings with 4, 5, 3 and 6 to 9.
        /// </summary>
        [QUARORIOLabel("WhiteHD", ResourceType = typeof(Resources), SearchValue = "WhiteHD")]
        WhiteWhite = 12,
        [QUARORIOLabel("WhiteReverse", ResourceType = typeof(Resources), SearchValue = "WhiteReverse")]
        WhiteWhiteReverse = 13,
        [QUARORIOLabel("CMYK|M", ResourceType = typeof(Resources), SearchValue = "CMYKMatte")]
        CMYKMatteMatte = 14,
        [QUARORIOLabel("Matte", ResourceType = typeof(Resources), SearchValue = "Matte")]
        MatteMatte = 15,
		[QUARORIOLabel("Gloss", ResourceType = typeof(Resources), SearchValue = "Gloss")]
        GlossGloss = 16,
		[QUARORIOLabel("Emboss", ResourceType = typeof(Resources), SearchValue = "Emboss")]
        EmbossEmboss = 17,

        // Modes of the UV printers (MutohVJ), appended so that no stored value moves.
        [QUARORIOLabel("CMYK|Gl|W")]
        CMYKGlW = 18,
        /// <summary>
        /// Like 18, this and every later member gives only label text, with no ResourceType or
        /// SearchValue.
        /// </summary>
        [QUARORIOLabel("CMYKOrRe|Gl|W")]
        CMYKOrReGlW = 19,
        [QUARORIOLabel("CMYKOrRe")]
        CMYKOrRe = 20,
        [QUARORIOLabel("CMYKW")]
        CMYKW = 21,
        /// <summary>
        /// The "(4 Color)" and "(7 Color)" variants are separate values from the plain mode with
        /// the same inks, such as CMYKW 21, CMYKW4Color 22 and CMYKW7Color 27. The numbers are not
        /// grouped by ink set, so a mode cannot be read from a range.
        /// </summary>
        [QUARORIOLabel("CMYKW (4 Color)")]
        CMYKW4Color = 22,
        [QUARORIOLabel("CMYKWW")]
        CMYKWW = 23,
        [QUARORIOLabel("CMYKRe")]
        CMYKRe = 24,
        [QUARORIOLabel("CMYKRe (4 Color)")]
        CMYKRe4Color = 25,
        [QUARORIOLabel("CMYKRe (7 Color)")]
        CMYKRe7Color = 26,
        [QUARORIOLabel("CMYKW (7 Color)")]
        CMYKW7Color = 27,
        [QUARORIOLabel("CMYKReW (7 Color)")]
        CMYKReW7Color = 28,
        [QUARORIOLabel("CMYKReW")]
        CMYKReW = 29,
        [QUARORIOLabel("CMYKReW (4 Color)")]
        CMYKReW4Color = 30,
        [QUARORIOLabel("CMYKReWW")]
        CMYKReWW = 31,
        [QUARORIOLabel("CMYKWW|Gl")]
        CMYKWWGl = 32,
        [QUARORIOLabel("CMYKReWW|Gl")]
        CMYKReWWGl = 33,
        /// <summary>
        /// This is the last member and has no trailing comma. A new mode goes after it as 35, with
        /// a comma added here.
        /// </summary>
        [QUARORIOLabel("CMYKRe (7 Color)|Gl")]
        CMYKRe7ColorGl = 34
    }

    /// <summary>
    /// The members and numbers mirror MutohColorModeEnum one to one, so a cast between the two
    /// keeps the meaning. Add new modes to both enums with the same value.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Underlying type defined int by design")]
    public enum MutohColorModeEnumShortDesc
    {
        [QUARORIOLabelAttribute("CMYK")]
        CMYK = 0,
        /// <summary>
        /// These labels use spaced text such as "CMYK Reverse" and "White Reverse", where the first
        /// enum uses "CMYKReverse" and "WhiteReverse".
        /// </summary>
        [QUARORIOLabelAttribute("CMYK Reverse")]
        CMYKReverse = 1,
        [QUARORIOLabelAttribute("White")]
        White = 2,
        [QUARORIOLabelAttribute("White Reverse")]
        WhiteReverse = 3,
        [QUARORIOLabelAttribute("CMYK|W")]
        CMYKWhite = 4,
        [QUARORIOLabelAttribute("W|CMYK")]
        WhiteCMYK = 5,
        [QUARORIOLabelAttribute("CMYK|M")]
        CMYKMatte = 6,
        [QUARORIOLabelAttribute("Matte")]
        Matte = 7,
        [QUARORIOLabelAttribute("Gloss")]
        Gloss = 8,
        [QUARORIOLabelAttribute("Emboss")]
        Emboss = 9,
       
		[QUARORIOLabelAttribute("CMYK|W")]
        CMYKWhiteWhite = 10,
        [QUARORIOLabelAttribute("W|CMYK")]
        WhiteWhiteCMYK = 11,
        [QUARORIOLabelAttribute("WhiteHD")]
        WhiteWhite = 12,
        [QUARORIOLabelAttribute("White Reverse")]
        WhiteWhiteReverse = 13,
        [QUARORIOLabelAttribute("CMYK|M")]
        CMYKMatteMatte = 14,
        [QUARORIOLabelAttribute("Matte")]
        MatteMatte = 15,
		[QUARORIOLabelAttribute("Gloss")]
        GlossGloss = 16,
		/// <summary>
		/// This enum stops at 17. A MutohColorModeEnum value from 18 to 34, cast to it, gives a
		/// value with no named member and no label attribute, and its ToString returns only the
		/// number.
		/// </summary>
		[QUARORIOLabelAttribute("Emboss")]
        EmbossEmboss = 17
    }
}
