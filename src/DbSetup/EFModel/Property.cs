namespace DbSetup.EFModel
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Table Property
    /// - Meta Data for configurable DB fields
    /// </summary>
    public class Property
    {
        /// <summary>
        /// Entity Framework creates instances through this constructor, so the navigation
        /// collection is never null on a new or materialized Property.
        /// </summary>
        public Property()
        {
            // A HashSet keeps the same PatternProperty instance from being added twice to the
            // in-memory collection.
            this.PatternProperty = new HashSet<PatternProperty>();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the ID.
        /// Primary Key (GUID)
        /// Unique ID of the table column
        /// </summary>
        /// <value>The id.</value>
        public System.Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// Name of the table column
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Property"/> is global.
        /// Indicates that this field must be considered also in fallbacks
        /// </summary>
        public bool Global { get; set; }

        /// <summary>
        /// Virtual so Entity Framework can substitute a proxy that lazy-loads the linked
        /// PatternProperty rows.
        /// </summary>
        public virtual ICollection<PatternProperty> PatternProperty { get; set; }
        #endregion
    }
}
