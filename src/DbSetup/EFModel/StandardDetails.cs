namespace DbSetup.EFModel
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Table StandardDetails (DB Version 16.11.12)
    /// - contains the detail parameters of a Standard
    /// </summary>
    public class StandardDetails
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardDetails"/> class.
        /// </summary>
        public StandardDetails()
        {
            // Starts empty so a detail row can exist without linked calibration containers.
            // DefaultCaliContainerID is a separate nullable column and is not kept in step with
            // this collection by anything in this class. A default container that is not also in
            // this collection is therefore possible and must be handled by readers. The HashSet
            // only prevents adding the same instance twice in memory, not two link rows that point
            // at the same container.
            this.StandardDetailsCaliContainers = new HashSet<StandardDetailsCaliContainers>();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>Primary key - auto generated unique id</value>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating who created this profile.
        /// </summary>
        /// <value>The creator's ID.</value>
        public Nullable<System.Guid> Creator { get; set; }

        /// <summary>
        /// Gets or sets the standard ID.
        /// </summary>
        /// <value>Reference to the standard table, to which the properties belong.</value>
        public Guid Standard { get; set; }

        /// <summary>
        /// Gets or sets the processing type.
        /// </summary>
        /// <value>The binary integer list as string of the properties used for color conversion.</value>
        public string Processing { get; set; }

        /// <summary>
        /// Gets or sets the ICC profiles.
        /// </summary>
        /// <value>The XML string of the ICC properties.</value>
        public string ICC { get; set; }

        /// <summary>
        /// Gets or sets the M data.
        /// </summary>
        /// <value>The XML string of the M properties.</value>
        public string MX { get; set; }

        /// <summary>
        /// Gets or sets the custom dot proof for 1 bit.
        /// </summary>
        /// <value>The value indicating if a standard was used for the proof output</value>
        public int DotProofFor1Bit { get; set; }

        /// <summary>
        /// Gets or sets the Spotcolor Set.
        /// </summary>
        /// <value>The Special Spotcolor Set for this Iso.</value>
        public string SpotcolorSet { get; set; }

        /// <summary>
        /// Gets or sets the DefaultCaliContainer ID.
        /// </summary>
        /// <value>The default calibration container ID</value>
        public Guid? DefaultCaliContainerID { get; set; }

        /// <summary>
        /// Gets or sets the CaliProperties.
        /// </summary>
        /// <value>The XML string of the CaliProperties.</value>
        public string CaliProperties { get; set; }

        /// <summary>
        /// Gets or sets the Version.
        /// </summary>
        /// <value>The Version.</value>
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the ActivationStatus.
        /// </summary>
        /// <value>The activation status.</value>
        public string ActivationStatus { get; set; }

        /// <summary>
        /// Gets or sets the MXN data.
        /// </summary>
        /// <value>The XML string of the Devicelink generation parameters.</value>
        public string MXN { get; set; }

        /// <summary>
        /// Gets or sets the MXN profile id.
        /// </summary>
        /// <value>GUID of the Devicelink Profile.</value>
        public string MXNProfile { get; set; }

        /// <summary>
        /// Gets or sets the Account Name associated with the Standard.
        /// </summary>
        /// <value>The Standard Detail AccountName.</value>
        public string AccountName { get; set; }

        /// <summary>
        /// Gets or sets the installation version of the Standard.
        /// </summary>
        /// <value>The Standard Detail Installation Version.</value>
        public string InstallationVersion { get; set; }

        /// <summary>
        /// Gets or sets the TimeStamp of the Installation.
        /// </summary>
        /// <value>The Standard Detail Installation Date.</value>
        public Nullable<System.DateTime> InstallationDate { get; set; }

        /// <summary>
        /// Gets or sets the referencing standard entity.
        /// </summary>
        public virtual Standard Standard1 { get; set; }

        /// <summary>
        /// Gets or sets the referencing StandardDetailsCaliContainers entity.
        /// </summary>
        public virtual ICollection<StandardDetailsCaliContainers> StandardDetailsCaliContainers { get; set; }
        #endregion
    }
}
