namespace QUARORIO.BasicTypes.Types
{
    /// <summary>
    /// Layout of a label: the number of text rows.
    /// </summary>
    public enum LabelStyle
    {
        OneRow,
        TwoRows,
        ThreeRows,
        FourRows,
        FiveRows,
        OutlineFilled
    }
}
