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

		[QUARORIOLabel("CMYK|W", ResourceType = typeof(Resources), SearchValue = "CMYKWhite")]
        CMYKWhiteWhite = 10,
        [QUARORIOLabel("W|CMYK", ResourceType = typeof(Resources), SearchValue = "WhiteCMYK")]
        WhiteWhiteCMYK = 11,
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
        Primer = 18
    }
}
