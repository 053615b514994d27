namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table Hotfolder; the observer factory finds it by its class name.
    /// </summary>
    internal class Hotfolder : TableEntityBase
    {
        public Hotfolder() : base(TableName.Hotfolder)
        {
        }
    }
}
