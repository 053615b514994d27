namespace DbSetup.EFModel
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Table SideJob
    /// - Child Job handling during Prepress Workflow
    /// - for seamless synch at end of pipeline
    /// </summary>
    public class SideJob
    {
        #region Properties

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>The child job's ID</value>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the main job Id.
        /// </summary>
        /// <value>The ID of the 'main' merge job</value>
        public Guid MainJobID { get; set; }

        /// <summary>
        /// Gets or sets the purpose.
        /// </summary>
        /// <value>Image or Document_&lt;Nr&gt;</value>
        public string Purpose { get; set; }

        /// <summary>
        /// Gets or sets the print order.
        /// </summary>
        /// <value>Child job print order requested by Connector</value>
        public int PrintOrder { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The job state (started, completed, rip completed, error, etc.)</value>
        public string State { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The last message from Connector</value>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the progress.
        /// </summary>
        /// <value>The last progress from Connector</value>
        public int Progress { get; set; }

        /// <summary>
        /// Gets or sets the side job root element XML.
        /// </summary>
        /// <value>The temporary child job's root XML element</value>
        public string SideJobRootElementXml { get; set; }

        /// <summary>
        /// Gets or sets the child job elements XML.
        /// </summary>
        /// <value>The XML elements of the Childs</value>
        public string ChildJobElementsXml { get; set; }
        #endregion
    }
}
