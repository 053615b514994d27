namespace QUARORIO.BasicTypes.States
{
    /// <summary>
    /// Processing state of a file in the database (stored as its number). The states before
    /// deleted (added, changed, updated, New) are those of a file whose processing has not started.
    /// </summary>
    public enum FileStatus
    {
        added,
        changed,
        updated,
        New,
        deleted,
        Error,
        InUnrecognizedBackup,
        Combined,
        HasType,
        Changed,
        TempType,
        InBackup,
        CanCombine,
        Finished,
        InvalidPageNumber,
        Registered,
        Copied,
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
