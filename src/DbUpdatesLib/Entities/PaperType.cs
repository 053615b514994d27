namespace DbUpdatesLib.Entities
{
    /// <summary>
    /// Observed table PaperType; the observer factory finds it by its class name.
    /// </summary>
    internal class PaperType : TableEntityBase
    {
        public PaperType() : base(TableName.PaperType)
        {
        }
    }
}
