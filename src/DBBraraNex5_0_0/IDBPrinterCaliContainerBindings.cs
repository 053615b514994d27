namespace DBBraraNex5_0_0
{
    /// <summary>
    /// Interface of entity class DBPrinterCaliContainerBindings. Callers reach its records only through the primary key.
    /// </summary>
    public interface IDBPrinterCaliContainerBindings : IGetID
    {
    }
}
