namespace QUARORIO.CPInterop
{
    /// <summary>
    /// Special codes of an update notification. UpdateIllegalRecord (0x8000FFFF) marks a change
    /// that maps to no update action, as in COMDbUpdatesEngine.
    /// </summary>
    public enum DBCommand : uint
    {
        UpdateIllegalRecord = 0x8000FFFF,
    }
}
