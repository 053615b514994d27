namespace DBBraraNex5_0_0
{
    /// <summary>
    /// Interface of entity class DBTemplates.
    /// </summary>
    public interface IDBTemplates : IGetID
    {

        /// <summary>
        /// type(ColumnGrid,LineGrid,ColorList)
        /// </summary>
        string Type { get; set; }

        /// <summary>
        /// name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// xml
        /// </summary>
        string Xml { get; set; }
    }
}
