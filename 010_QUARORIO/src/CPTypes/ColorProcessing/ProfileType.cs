namespace QUARORIO.CPTypes.ColorProcessing
{
    /// <summary>
    /// Values are explicit, so a new member needs an unused number.
    /// </summary>
    public enum ProfileType
    {
        MxProfile = 0,
        ICCProfile = 1,
        MxnProfile = 2
    }
}
