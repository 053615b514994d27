namespace DbSetup.EFModel
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Table WorkflowProtocol
    /// - for saving workflow protocol data
    /// </summary>
    public class WorkflowProtocol
    {
        #region Properties

        /// <summary>
        /// Gets or sets the ID.
        /// Primary Key (GUID)
        /// Unique ID of the table workflowprotocol
        /// </summary>
        /// <value>The id.</value>
        public System.Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the Workflow.
        /// </summary>
        /// <value>The workflow id.</value>
        public System.Guid Workflow { get; set; }

        /// <summary>
        /// Gets or sets the operation result.
        /// </summary>
        /// <value>The operation result after operation walk.</value>
        public string OperationResult { get; set; }

        /// <summary>
        /// Gets or sets the state before result.
        /// </summary>
        /// <value>The state before result.</value>
        public string StateBeforeResult { get; set; }

        /// <summary>
        /// Gets or sets the state after result.
        /// </summary>
        /// <value>The state after result.</value>
        public string StateAfterResult { get; set; }

        /// <summary>
        /// Gets or sets the time.
        /// </summary>
        /// <value>The date and time of the protocol entry was written.</value>
        public System.DateTime Time { get; set; }
        #endregion
    }
}
