namespace QUARORIO.BasicTypes.Types
{
    /// <summary>
    /// Which size of a label stays fixed when its format changes.
    /// </summary>
    public enum LabelSizeRoot
    {
        Width
    }
}
