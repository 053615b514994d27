namespace QUARORIO.CPInterop
{
    /// <summary>
    /// Action codes of an update notification, as COMDbUpdatesEngine writes them: 1 insert,
    /// 2 delete, 4 update; state tables (print status, job state) use 9 for insert and 8 for update.
    /// </summary>
    public enum eUpdateAction : uint
    {
        Update_Insert = 1,
        Update_Delete = 2,
        Update = 4,
        Update_Print_Status_Update = 8,
        Update_Print_Status_Insert = 9,
    }
}
