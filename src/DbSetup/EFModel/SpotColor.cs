namespace DbSetup.EFModel
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Table SpotColor (DB Version 16.11.12)
    /// - contains spot color definition for Spotcolor Handling
    /// </summary>
    public class SpotColor
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SpotColor"/> class.
        /// </summary>
        public SpotColor()
        {
            // Starts empty so a new spot color can be saved without details, and code can
            // enumerate details without a null check. The HashSet ignores a second add of the same
            // instance. Entity Framework may replace this collection with its own when loading
            // from the database, so no code should rely on it staying a HashSet.
            this.SpotColorDetails = new HashSet<SpotColorDetails>();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>Primary key - auto generated unique id</value>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The spot color name</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the Context
        /// </summary>
        /// <value>Reference to Context Table where PlateSetType is defined</value>
        public Guid? ContextID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating who created this profile.
        /// </summary>
        /// <value>The creator's ID.</value>
        public Guid? Creator { get; set; }

        /// <summary>
        /// Gets or sets the installation version of the SpotColor.
        /// </summary>
        /// <value>The spot color installation version.</value>
        public string InstallationVersion { get; set; }

        /// <summary>
        /// Gets or sets the Account Name associated with the SpotColor.
        /// </summary>
        /// <value>The spot color name</value>
        public string AccountName { get; set; }

        /// <summary>
        /// Gets or sets the SpotColor details.
        /// </summary>
        public virtual ICollection<SpotColorDetails> SpotColorDetails { get; set; }
        #endregion
    }
}
