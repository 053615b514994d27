namespace DbSetup.EFModel
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Table Protokoll
    /// - Protocol information (may contain also system protocol information)
    /// </summary>
    public class Protokoll
    {
        #region Properties

        /// <summary>
        /// Gets or sets the ID.
        /// Primary Key (GUID)
        /// Unique ID of the table protokoll
        /// </summary>
        /// <value>The id.</value>
        public System.Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the owner.
        /// Certain protocol entry (may contain also system protocol information)
        /// </summary>
        /// <value>The owner.</value>
        public string Owner { get; set; }

        /// <summary>
        /// Gets or sets the time.
        /// Date and time of the protocol entry
        /// </summary>
        /// <value>The time.</value>
        public System.DateTime Time { get; set; }

        /// <summary>
        /// Gets or sets the image.
        /// Certain image information of the protocol entry (may contain also system protocol information)
        /// </summary>
        /// <value>The image.</value>
        public string Image { get; set; }

        /// <summary>
        /// Gets or sets the details.
        /// This field may contain path or filenames or links
        /// </summary>
        /// <value>The details.</value>
        public string Details { get; set; }
        #endregion
    }
}
