namespace DbSetup.EFModel
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Table Standard (DB Version 16.11.12)
    /// - contains Standard definition for color processing chain
    /// </summary>
    public class Standard
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Standard"/> class.
        /// </summary>
        public Standard()
        {
            // Standard1 holds the standards whose NextStandard points at this one, forming a
            // self-referencing chain through NextStandard and Standard2. Starting it empty lets a
            // chain end, a standard with no followers, be enumerated without a null check. A cycle
            // in NextStandard is not prevented here, so code walking the chain must guard against
            // loops itself.
            Standard1 = new HashSet<Standard>();
            // Starts empty so a standard may be created before any detail parameters exist.
            // Details reference the standard through their Standard column, so every detail added
            // here must carry this standard's ID when saved.
            this.StandardDetails = new HashSet<StandardDetails>();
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
        /// <value>The standard name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the value for input color space (internal representation for ColorSpaceType).
        /// </summary>
        /// <value>The input color space (0-Cmyk; 1-Rgb; 2-Gray; 3-Multichannel).</value>
        public int InputCS { get; set; }

        /// <summary>
        /// Gets or sets the value for output color space (internal representation for ColorSpaceType).
        /// </summary>
        /// <value>The output color space (0-Cmyk; 1-Rgb; 2-Gray; 3-Multichannel).</value>
        public int OutputCS { get; set; }

        /// <summary>
        /// Gets or sets a value indicating which standard is meant to be for input.
        /// </summary>
        /// <value>The value of the predeccesor's ID.</value>
        public Nullable<System.Guid> NextStandard { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the next standard is an end standard or a temporary one.
        /// </summary>
        /// <value>true if the next standard is a temp one; otherwise, false.</value>
        public bool TempStep { get; set; }

        /// <summary>
        /// Gets or sets the Context
        /// </summary>
        /// <value>Reference to Context Table where PlateSetType is defined</value>
        public Nullable<System.Guid> ContextID { get; set; }

        /// <summary>
        /// Gets or sets the default control strip.
        /// </summary>
        /// <value>The xml border string.</value>
        public string DefaultControlStrip { get; set; }

        /// <summary>
        /// Gets or sets a value indicating who created this profile.
        /// </summary>
        /// <value>The creator's ID.</value>
        public Nullable<System.Guid> Creator { get; set; }

        /// <summary>
        /// Gets or sets the installation version of the Standard.
        /// </summary>
        /// <value>The Standard installation version.</value>
        public string InstallationVersion { get; set; }

        /// <summary>
        /// Gets or sets the Account Name associated with the Standard.
        /// </summary>
        /// <value>The Standard name</value>
        public string AccountName { get; set; }

        /// <summary>
        /// Gets or sets a Standard that is on the top of the new one. This is for 1:N relationship.
        /// </summary>
        public virtual ICollection<Standard> Standard1 { get; set; }

        /// <summary>
        /// Gets or sets the standard which is followed by the new instance. This is for 1:N relationship.
        /// </summary>
        public virtual Standard Standard2 { get; set; }

        /// <summary>
        /// Gets or sets the standard details. These correspond the input standard parameters.
        /// </summary>
        public virtual ICollection<StandardDetails> StandardDetails { get; set; }
        #endregion
    }
}
