namespace DbSetup.EFModel
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Table StandardProofControl (DB Version 16.11.2)
    /// </summary>
    public class StandardProofControl
    {
        #region Properties

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        /// <value>The defitnition ID, a backing data, and a referenced standard definition id.</value>
        public System.Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the Standard id.
        /// </summary>
        /// <value>Standard ID, reference to a standard</value>
        public Guid Standard { get; set; }

        /// <summary>
        /// Gets or sets the Filter information.
        /// </summary>
        /// <value>Filter string.</value>
        public string Filter { get; set; }

        /// <summary>
        /// Gets or sets the backing data.
        /// </summary>
        /// <value>Paper used for proofing.</value>
        public string Backing { get; set; }

        /// <summary>
        /// Gets or sets the Standard in the Proof Control laboratory.
        /// </summary>
        /// <value>Proof Control standard id.</value>
        public string ProofControlStandard { get; set; }

        /// <summary>
        /// Gets or sets the StandardProofControl entity.
        /// </summary>
        public virtual StandardProofControl StandardProofControl1 { get; set; }

        /// <summary>
        /// Gets or sets the StandardProofControl entity.
        /// </summary>
        public virtual StandardProofControl StandardProofControl2 { get; set; }
        #endregion
    }
}
