namespace DbSetup.EFModel
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Table SpotColorDetails (DB Version 16.11.12)
    /// - detail table for the definition of spotcolor sets
    /// </summary>
    public class SpotColorDetails
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SpotColorDetails"/> class.
        /// </summary>
        public SpotColorDetails()
        {
            // Starts empty so a detail row may exist without any linked calibration containers.
            // Each entry is a link row to a PrinterCaliContainer, not the container itself.
            // Removing an entry from this collection only changes the link; whether the link row
            // is deleted depends on the mapping, which is not set here.
            this.SpotColorDetailsCaliContainer = new HashSet<SpotColorDetailsCaliContainer>();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>Primary key - auto generated unique id</value>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the SpotColor Id.
        /// </summary>
        /// <value>The spot colors ID for this profile</value>
        public Guid SpotColor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating who created this profile.
        /// </summary>
        /// <value>The creator's ID.</value>
        public Guid? Creator { get; set; }

        /// <summary>
        /// Gets or sets a value input path for this spot color set.
        /// </summary>
        /// <value>Input path [Standard/Printer].</value>
        public string InputPath { get; set; }

        /// <summary>
        /// Gets or sets the Selected Spotcolors.
        /// </summary>
        /// <value>XML String with all Selected Spotcolors</value>
        public string SelectedSpotColor { get; set; }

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
        /// Gets or sets the SpotSetType.
        /// </summary>
        /// <value>The spot set type.</value>
        public string SpotSetType { get; set; }

        /// <summary>
        /// Gets or sets the Account Name.
        /// </summary>
        /// <value>The account name.</value>
        public string AccountName { get; set; }

        /// <summary>
        /// Gets or sets the installation version.
        /// </summary>
        /// <value>The installation version.</value>
        public string InstallationVersion { get; set; }

        /// <summary>
        /// Gets or sets the installation date.
        /// </summary>
        /// <value>The installation date.</value>
        public Nullable<System.DateTime> InstallationDate { get; set; }

        /// <summary>
        /// Gets or sets the SpotColor.
        /// </summary>
        public virtual SpotColor SpotColor1 { get; set; }

        /// <summary>
        /// Gets or sets the SpotColorDetailsCaliContainers.
        /// </summary>
        public virtual ICollection<SpotColorDetailsCaliContainer> SpotColorDetailsCaliContainer { get; set; }
        #endregion
    }
}
