namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table AppEvent; the observer factory finds it by its class name.
    /// </summary>
    internal class AppEvent : TableEntityBase
    {
        public AppEvent() : base(TableName.AppEvent)
        {
        }
    }
}
