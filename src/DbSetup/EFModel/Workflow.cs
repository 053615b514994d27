namespace DbSetup.EFModel
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Table Workflow
    /// </summary>
    public class Workflow
    {
        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>Primary Key (GUID) Unique ID of the table workflow</value>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the workflow xml.
        /// </summary>
        /// <value>The workflow xml.</value>
        public string WorkflowXml { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the hotfolder.
        /// </summary>
        /// <value>The hotfolder.</value>
        public Guid Hotfolder { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>The status.</value>
        public string Status { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        /// <value>The is active.</value>
        public bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets the nesting template ID.
        /// </summary>
        /// <value>The nesting template ID.</value>
        public Guid NestingTemplateID { get; set; }

        /// <summary>
        /// Gets or sets the sequence number.
        /// </summary>
        /// <value>The sequence number.</value>
        public int SequenceNumber { get; set; }
    }
}
