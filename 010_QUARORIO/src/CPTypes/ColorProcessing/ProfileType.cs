namespace QUARORIO.CPTypes.ColorProcessing
{
    /// <summary>
    /// Values are explicit, so a new member needs an unused number.
    /// </summary>
    public enum ProfileType
    {
        MxProfile = 0,
        ICCProfile = 1,
        MxnProfile = 2,
        SimulationProfile = 3,
        StandardNonMXD = 4,
        Standard = 5,
        Output = 6,
        ProofProfile = 7,
        InputProfile = 8,
        DeviceLink = 9,
        OutputProfile = 10,
        StaticProofProfile = 11,
        StandardProfile = 12,
        Caliprofile = 13,
        OpenColor = 14,
        MxImpl = 15,
        BraraNexICCProfile = 16,
        MxStandard = 17,
        IccStandard = 18,
        MxdMxn = 19,
        QUARORIODeviceLinkProfile = 20
    }
}
