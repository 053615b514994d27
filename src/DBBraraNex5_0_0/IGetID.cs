namespace DBBraraNex5_0_0
{
    using System;

    /// <summary>
    /// Interface IGetID for all database classes to support any kind of auto increment
    /// and sequence objects that may help generate primary keys.
    /// </summary>
    public interface IGetID
    {
        /// <summary>
        /// Gets or sets the Guid id, the primary key for any DB class.
        /// </summary>
        Guid ID { get; set; }
    }
}
