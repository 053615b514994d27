namespace QUARORIO.BasicTypes.Types
{
    /// <summary>
    /// What a label field shows: its name and value, only its name, or only its value. Read by
    /// name (ignoring case) from the "LabelShowType" element of the label definitions.
    /// </summary>
    public enum LabelShowType
    {
        NameAndValue,
        Name,
        Value
    }
}
