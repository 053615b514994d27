/*
 * Defines 19 color modes with explicit values running from 0 to 18 without gaps, each tagged with
 * a short label attribute.
 */
using QUARORIO.Tools.Attributes;

namespace QUARORIO.PrnShared.Roland.VersaUV.Capabilities
{
    public enum RlColorModeEnumShortDesc
    {
        [QUARORIOLabel("CMYK")]
        CMYK = 0,
        
        [QUARORIOLabel("CMYK Reverse")]
        CMYKReverse = 1,
        
        [QUARORIOLabel("White")]
        White = 2,
        
        [QUARORIOLabel("White Reverse")]
        WhiteReverse = 3,
        
        [QUARORIOLabel("CMYK|W")]
        CMYKWhite = 4,
        
        [QUARORIOLabel("W|CMYK")]
        WhiteCMYK = 5,
        
        [QUARORIOLabel("CMYK|M")]
        CMYKMatte = 6,
        
        [QUARORIOLabel("Matte")]
        Matte = 7,
        
        [QUARORIOLabel("Gloss")]
        Gloss = 8,
        
        [QUARORIOLabel("Emboss")]
        Emboss = 9,
        
        /// <summary>
        /// Reuses the label of CMYKWhite, so label text alone cannot tell members apart; values 10
        /// to 17 repeat labels from 3 to 9, except at 12.
        /// </summary>
        [QUARORIOLabel("CMYK|W")]
        CMYKWhiteWhite = 10,

        [QUARORIOLabel("W|CMYK")]
        WhiteWhiteCMYK = 11,

        /// <summary>
        /// The only member from 10 to 17 whose label appears nowhere else.
        /// </summary>
        [QUARORIOLabel("WhiteHD")]
        WhiteWhite = 12,

        [QUARORIOLabel("White Reverse")]
        WhiteWhiteReverse = 13,

        [QUARORIOLabel("CMYK|M")]
        CMYKMatteMatte = 14,
        
        [QUARORIOLabel("Matte")]
        MatteMatte = 15,

        [QUARORIOLabel("Gloss")]
        GlossGloss = 16,

        [QUARORIOLabel("Emboss")]
        EmbossEmboss = 17,

        /// <summary>
        /// Highest value.
        /// </summary>
        [QUARORIOLabel("Primer")]
        Primer = 18,
    }
}
