namespace QUARORIO.CPTypes
{
    /// <summary>
    /// Error is 0 here, the reverse of the severity order in QuarorioExportImportMessageType.
    /// </summary>
    public enum WarningType
    {
        Error = 0,
        Warning = 1,
        Information = 2,
        Unknown = 3,
        Red = 6,
        Orange = 7,
        Request = 8,
        None = 9,
    }
}
