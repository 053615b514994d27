namespace DbSetup.EFModel
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Table Strip
    /// </summary>
    public class Strip
    {
        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>altes ID Unique ID of the table strip</value>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets the params.
        /// </summary>
        /// <value>The params.</value>
        public string Params { get; set; }

        /// <summary>
        /// Gets or sets the preview.
        /// </summary>
        /// <value>The preview.</value>
        public byte[] Preview { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [user defined].
        /// </summary>
        /// <value>A value indicating whether [user defined].</value>
        public bool? UserDefined { get; set; }

        /// <summary>
        /// Gets or sets the proof control definition.
        /// </summary>
        /// <value>The proof control definition.</value>
        public string ProofControlDefinition { get; set; }

        /// <summary>
        /// Gets or sets the context id.
        /// </summary>
        /// <value>The context id.</value>
        public Guid? ContextID { get; set; }

        /// <summary>
        /// Gets or sets the screening.
        /// </summary>
        /// <value>The screening.</value>
        public string Screening { get; set; }

        /// <summary>
        /// Gets or sets the location PDF.
        /// </summary>
        /// <value>The location PDF.</value>
        public string LocationPDF { get; set; }
    }
}
