namespace QUARORIO.CPTypes.ColorProcessing
{
    /// <summary>
    /// Implicit numbering: Profile is 0 and OpenColor is 1.
    /// </summary>
    public enum StandardType
    {
        Profile,
        OpenColor,
        Main
    }
}
