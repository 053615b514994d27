namespace DbSetup.EFModel
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Table ProofControlEvaluation (DB Version 16.11.12)
    /// - contains standard proof control data to be applied to new proof approvals
    /// </summary>
    public class ProofControlEvaluation
    {
        #region Properties

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>Primary key - auto generated unique id</value>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the Strip Id.
        /// </summary>
        /// <value>The Control Strip's ID for this strip</value>
        public Guid StripID { get; set; }

        /// <summary>
        /// Gets or sets the Frame Id.
        /// </summary>
        /// <value>The Frame for this strip</value>
        public Guid? FrameID { get; set; }

        /// <summary>
        /// Gets or sets the Standard Id.
        /// </summary>
        /// <value>StandardID - (null in case of standard based evaluation)</value>
        public Guid? StandardID { get; set; }

        /// <summary>
        /// Gets or sets the Caliset Id.
        /// </summary>
        /// <value>PrinterDetailsID - (null in case of printer based evaluation)</value>
        public Guid? CalisetID { get; set; }

        /// <summary>
        /// Gets or sets the Evaluation.
        /// </summary>
        /// <value>Evaluation Rules</value>
        public string Evaluation { get; set; }
        #endregion
    }
}
