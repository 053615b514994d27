namespace CPTools.ProductInfo.Enums
{
    /// <summary>
    /// Product ids that select splash screen, logo and copyright. The program gets the id from
    /// the pool exe, which starts it with "[P]" and the product type it worked out from partner
    /// and licence (2 FlexoProof, 3 DotProof, 6 and 8 Primojet, 7 Color Manager; anything else
    /// is ColorProof). RemotePrinter and WorkstationLessPrinting are never handed over that way.
    /// </summary>
    public enum eProductID
    {
        QUARORIO_FlexoProof = 2,
        QUARORIO_DotProof = 3,
        FFGS_DotProof = 6,
        QUARORIO_ColorSpot = 7,
        FFGS_PrimoJetXG = 8,
        QUARORIO_RemotePrinter = 10,
        QUARORIO_WorkstationLessPrinting = 11,
    }
}
