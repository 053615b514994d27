namespace QUARORIO.BasicTypes.States
{
    /// <summary>
    /// How the crop area of an image is given. WidthAndHeight is another name of WidthHeight.
    /// </summary>
    public enum CropMode
    {
        WidthHeight,
        TwoPoints,
        Border,
        WidthAndHeight = WidthHeight
    }
}
