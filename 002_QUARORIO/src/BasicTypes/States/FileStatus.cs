namespace QUARORIO.BasicTypes.States
{
    /// <summary>
    /// Processing state of a file in the database (stored as its number).
    /// </summary>
    public enum FileStatus
    {
        New,
        Error,
        InUnrecognizedBackup,
        Combined,
        HasType,
        Changed,
        TempType,
        InBackup,
        CanCombine,
        Finished,
        added,
        deleted,
        changed,
        InvalidPageNumber,
        Registered,
        Copied,
        updated,
        ACQUIRE,
        REJECTTED,
        ERRDELETE,
        ERRKEEP,
        DELETE,
        KEEP,
        COMPLETE,
        PRINTING_DELETE,
        PRINTING_KEEP,
        PRINT,
        ERRDEFERRED,
        Approval,
        PostActionSuccess,
        PostActionFailure,
        ReadyForDeliver,
        Typed,
        Imposed
    }
}
