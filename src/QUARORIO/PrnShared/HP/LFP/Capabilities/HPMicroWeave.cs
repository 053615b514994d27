/*
 * Micro-weave option bits; 1, 2 and 0x400 each set one bit.
 */
namespace QUARORIO.PrnShared.HP.LFP.Capabilities
{
    public enum HPMicroWeave
    {
        OPT_MWO_MWBIT = 1,
        OPT_MWO_SPBIT = 2,
        OPT_MWO_SP2BIT = 0x400
    }
}
