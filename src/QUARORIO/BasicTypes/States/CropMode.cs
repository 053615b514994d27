namespace QUARORIO.BasicTypes.States
{
    /// <summary>
    /// How the crop area of an image is given.
    /// </summary>
    public enum CropMode
    {
        WidthHeight,
        TwoPoints,
        Border,
    }
}
