namespace DbUpdatesLib
{
    /// <summary>
    /// Which tables an engine reports: every table with an entity class, or only the tables
    /// registered through LogInForUpdates.
    /// </summary>
    public enum EngineMode
    {
        LogInForAllUpdates,
        LogInForSpecificUpdates,
    }
}
