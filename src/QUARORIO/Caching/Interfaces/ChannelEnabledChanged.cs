namespace QUARORIO.Caching.Interfaces
{
    public enum ChannelEnabledChanged
    {
        /// <summary>
        /// Relative to the state at the previous update; NoChange is 0 and so the default.
        /// </summary>
        NoChange,           // Gibt es keinen Unterschied zum letzten Zeitpunkt des Updates
        FromEnable2Disable, // Die Kanal wurde vom Enable zu Disable umgestellt
        FromDisable2Enable  // Die Kanal wurde vom Disable zu Enable umgestellt
    }
}
