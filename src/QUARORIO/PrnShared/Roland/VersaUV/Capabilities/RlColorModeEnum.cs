/*
 * Lists the colour modes of the Roland VersaUV printers as fixed numbers, each with a display
 * label attribute. Print modes are matched to a requested mode by comparing these values, so each
 * number must keep its meaning once stored. Members 0 to 18 give their label a ResourceType and a
 * SearchValue, while members 19 to 36 give only the label text.
 */
using System.Diagnostics.CodeAnalysis;

using QUARORIO.PrnShared.Properties;

using QUARORIO.Tools.Attributes;

namespace QUARORIO.PrnShared.Roland.VersaUV.Capabilities
{
    /// <summary>
    /// Values 10 to 17 repeat the labels and SearchValues of 2 to 9, so a lookup by SearchValue can
    /// match two members. Primer = 18 has no Mutoh counterpart.
    /// </summary>
    public enum RlColorModeEnum
    {
        /// <summary>
        /// CMYK is 0, so it is the value of any field of this type that was never set.
        /// </summary>
        [QUARORIOLabel("CMYK", ResourceType = typeof(Resources), SearchValue = "CMYK")]
        CMYK = 0,
        [QUARORIOLabel("CMYKReverse", ResourceType = typeof(Resources), SearchValue = "CMYKReverse")]
        CMYKReverse = 1,
        [QUARORIOLabel("White", ResourceType = typeof(Resources), SearchValue = "White")]
        White = 2,
        [QUARORIOLabel("WhiteReverse", ResourceType = typeof(Resources), SearchValue = "WhiteReverse")]
        WhiteReverse = 3,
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

		/// <summary>
		/// This member has the same label and SearchValue as CMYKWhite = 4, so a search for
		/// "CMYKWhite" can return either value; code that needs 10 must use the number.
		/// </summary>
		[QUARORIOLabel("CMYK|W", ResourceType = typeof(Resources), SearchValue = "CMYKWhite")]
        CMYKWhiteWhite = 10,
        [QUARORIOLabel("W|CMYK", ResourceType = typeof(Resources), SearchValue = "WhiteCMYK")]
        WhiteWhiteCMYK = 11,
        /// <summary>
        /// "WhiteHD" appears on no other member, so it is the one mode from 10 to 17 that a search
        /// by SearchValue finds without a duplicate.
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
        [QUARORIOLabel("Primer", ResourceType = typeof(Resources), SearchValue = "Primer")]
        Primer = 18,

        // Modes of the LEJ printers (RolandLEJ), appended so that no stored value moves.
        [QUARORIOLabel("CMYK")]
        Cmyk = 19,
        [QUARORIOLabel("CMYK (K3/4CMYK Char)")]
        Cmyk_K3Or4CMYKChar = 20,
        /// <summary>
        /// Cmyk_W = 21 shows the same text "CMYK|W" as values 4 and 10, so only the number tells
        /// these three modes apart.
        /// </summary>
        [QUARORIOLabel("CMYK|W")]
        Cmyk_W = 21,
        [QUARORIOLabel("CMYK|W|W")]
        Cmyk_W_W = 22,
        [QUARORIOLabel("WCMYK|W|W")]
        Wcmky_W_W = 23,
        [QUARORIOLabel("WCMYK|W|WW")]
        Wcmky_W_WW = 24,
        [QUARORIOLabel("CMYK|WW")]
        Cmyk_WW = 25,
        [QUARORIOLabel("CMYK|WW|WW")]
        Cmyk_WW_WW = 26,
        [QUARORIOLabel("WCMYK|WW|W")]
        Wcmky_WW_W = 27,
        [QUARORIOLabel("WCMYK|WW|WW")]
        Wcmky_WW_WW = 28,
        [QUARORIOLabel("CMYK|GL")]
        Cmyk_GL = 29,
        [QUARORIOLabel("WCMYK|GL|GL")]
        Wcmky_GL_GL = 30,
        [QUARORIOLabel("WCMYK|GL")]
        Wcmky_GL = 31,
        [QUARORIOLabel("WCMYK|GL|WW")]
        Wcmky_GL_WW = 32,
        [QUARORIOLabel("Gloss Ex")]
        Gloss_Ex = 33,
        [QUARORIOLabel("CMYK|GL|GL")]
        Cmyk_GL_GL = 34,
        [QUARORIOLabel("CMYK|GL|WW")]
        Cmyk_GL_WW = 35,
        /// <summary>
        /// Values run from 0 to 36 with no gaps, so a stored number outside that range matches no
        /// named member.
        /// </summary>
        [QUARORIOLabel("CMYK|GL|S")]
        Cmyk_Gl_S = 36
    }
}
