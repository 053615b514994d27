namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table GalvaFenTicket; the observer factory finds it by its class name.
    /// </summary>
    internal class GalvaFenTicket : TableEntityBase
    {
        public GalvaFenTicket() : base(TableName.GalvaFenTicket)
        {
        }
    }
}
