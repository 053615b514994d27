namespace DbSetup.EFModel
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Table SystemPart
    /// - Connected parts of the solution
    /// </summary>
    public class SystemPart
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemPart"/> class.
        /// </summary>
        public SystemPart()
        {
            // Starts empty so a system part can be saved before it has any log entries. SystemLog
            // rows point back here through their SystemPart column, so deleting a part with logs
            // depends on how that foreign key is mapped.
            this.SystemLog = new HashSet<SystemLog>();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>Unique ID of the table SystemPart</value>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the connection name.
        /// </summary>
        /// <value>The name of the connection.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the modul.
        /// </summary>
        /// <value>The modul.</value>
        public Guid Modul { get; set; }

        /// <summary>
        /// Gets or sets the system log.
        /// </summary>
        /// <value>The system log.</value>
        public virtual ICollection<SystemLog> SystemLog { get; set; }
        #endregion
    }
}
