namespace DbSetup.EFModel
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Table SpotColorDetailsCaliContainer (DB Version 16.11.12)
    /// - reference table to link calibration containers with profile
    /// </summary>
    public class SpotColorDetailsCaliContainer
    {
        #region Properties

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>Primary key - auto generated unique id</value>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the SpotColorDetail.
        /// </summary>
        /// <value>SpotColorDetail</value>
        public Guid? SpotColorDetail { get; set; }

        /// <summary>
        /// Gets or sets the CaliContainer.
        /// </summary>
        /// <value>CaliContainerID</value>
        public Guid? CaliContainer { get; set; }

        /// <summary>
        /// Gets or sets the PrinterCaliContainer.
        /// </summary>
        /// <value>PrinterCaliContainer [Virtual Object]</value>
        public virtual PrinterCaliContainer PrinterCaliContainer { get; set; }

        /// <summary>
        /// Gets or sets the SpotColorDetails.
        /// </summary>
        /// <value>SpotColorDetails [Virtual Object]</value>
        public virtual SpotColorDetails SpotColorDetails { get; set; }
        #endregion
    }
}
