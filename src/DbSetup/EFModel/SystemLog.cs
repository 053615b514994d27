namespace DbSetup.EFModel
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Table SystemLog
    /// - system logging data
    /// </summary>
    public class SystemLog
    {
        #region Properties

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>Unique ID of the table SystemLog</value>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the system part.
        /// </summary>
        /// <value>The Connector system (printer type)</value>
        public Guid SystemPart { get; set; }

        /// <summary>
        /// Gets or sets the log in.
        /// </summary>
        /// <value>The log in.</value>
        public Nullable<System.DateTime> LogIn { get; set; }

        /// <summary>
        /// Gets or sets the log out.
        /// </summary>
        /// <value>The log out.</value>
        public Nullable<System.DateTime> LogOut { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        public Nullable<int> Status { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the system part1.
        /// </summary>
        /// <value>The system part1.</value>
        public virtual SystemPart SystemPart1 { get; set; }
        #endregion
    }
}
