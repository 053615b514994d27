namespace QUARORIO.Types
{
    /// <summary>
    /// How an image is sharpened: not at all, by the sharpness level (SharpnessRGB,
    /// SharpnessCMYK) or by an unsharp mask (amount, radius, threshold).
    /// </summary>
    public enum SharpnessMethodType
    {
        None,
        Sharpness,
        Unsharp
    }
}
