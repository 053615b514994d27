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
        // The names ButtonTabControlDialog gives the blocking and the non-blocking warnings.
        Red = Error,
        Orange = Warning,
        Request = 8,
        None = 9,
    }
}
