namespace DbSetup.EFModel
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Table Unit (DB Version 16.11.12)
    /// - for scalable unit management (multilingual)
    /// </summary>
    public class Unit
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Unit"/> class.
        /// </summary>
        public Unit()
        {
            // Both collections start empty so a new unit can be saved before any paper sizes or
            // printer types use it. Those rows refer back to this unit, so removing a unit that is
            // still in use depends on the foreign key mapping.
            this.PaperSize = new HashSet<PaperSize>();
            // Virtual properties with initialized collections let Entity Framework lazy-load the
            // printer types without callers testing for null.
            this.PrinterType = new HashSet<PrinterType>();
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
        /// <value>Name of the Unit</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the LengthSign.
        /// </summary>
        /// <value>Length unit sign</value>
        public string LengthSign { get; set; }

        /// <summary>
        /// Gets or sets the LengthCoef.
        /// </summary>
        /// <value>Length coef</value>
        public double LengthCoef { get; set; }

        /// <summary>
        /// Gets or sets the ResolutionSign.
        /// </summary>
        /// <value>Resolution unit sign</value>
        public string ResolutionSign { get; set; }

        /// <summary>
        /// Gets or sets the ResolutionCoef.
        /// </summary>
        /// <value>Resolution coef</value>
        public double ResolutionCoef { get; set; }

        /// <summary>
        /// Gets or sets the RasterSign.
        /// </summary>
        /// <value>Raster value unit sign</value>
        public string RasterSign { get; set; }

        /// <summary>
        /// Gets or sets the RasterCoef.
        /// </summary>
        /// <value>Raster coef</value>
        public double RasterCoef { get; set; }

        /// <summary>
        /// Gets or sets the PaperSizes.
        /// </summary>
        public virtual ICollection<PaperSize> PaperSize { get; set; }

        /// <summary>
        /// Gets or sets the PrinterTypes.
        /// </summary>
        public virtual ICollection<PrinterType> PrinterType { get; set; }
        #endregion
    }
}
