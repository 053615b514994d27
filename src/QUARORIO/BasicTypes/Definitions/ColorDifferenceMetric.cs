/*
 * Lists the delta E formulas as separate values, and several names differ only in spelling
 * (DeltaE2000, de2000, DE2000). Values follow declaration order, so DeltaE2000 is 0, the default
 * of an unset field.
 */
namespace QUARORIO.BasicTypes.Definitions
{
    /// <summary>
    /// Formula by which two colours' difference (delta E) is computed.
    /// </summary>
    public enum ColorDifferenceMetric
    {
        DeltaE2000,
        DeltaE76,
        DeltaE94,
        DeltaECMC_21,
        DeltaECMC_11,
        de76,
        dDE2000,
        CMC2,
        _2000,
        de94,
        de2000,
        de1CMC21,
        de1CMC11,
        undefined,
        CIE94,
        CIE76,
        CIE2000,
        DE00,
        DeltaE_2000,
        DeltaE_94,
        DeltaE_CMC,
        BackingDeltaE,
        FrontBackDeltaE,
        DE2000,
        DE_CMC_11,
        DE_CMC_21
    }
}
