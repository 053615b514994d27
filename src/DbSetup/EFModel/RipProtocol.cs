namespace DbSetup.EFModel
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Table RipProtocol
    /// </summary>
    public class RipProtocol
    {
        #region Properties

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>SmartHotfolder JobID</value>
        public int PID { get; set; }

        /// <summary>
        /// Gets or sets the Job Id.
        /// </summary>
        /// <value>The job's ID</value>
        public Guid JobID { get; set; }        
        #endregion
    }
}
