/*
 * Head alignment kinds, numbered 0 to 5 in declaration order.
 */
namespace QUARORIO.PrnShared.Canon.Ipf
{
    public enum HeadAlignType
    {
        Standard,
        Advanced,
        Expansion,
        Simple,
        StandardNewModels,
        InitialAdjustment,
    }
}
