using System;

namespace QUARORIO.ExportImport
{
    /// <summary>
    /// Represents an item of QuarorioExportImportContainer which represents one entity.
    /// </summary>
    public class QuarorioExportImportContainerItem
    {
        #region Fields

        private String _value;
        private Guid _id;
        private Boolean _imported;
        #endregion
        #region Properies

        /// <summary>
        /// Gets or sets the xml representation of the ExportImportContainerItem.
        /// </summary>
        public String Value
        {
            get { return _value; }
            set { _value = value; }
        }
        /// <summary>
        /// Gets or sets the ID of the ExportImportContainerItem.
        /// </summary>
        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Gets or sets whether the Item is already imported or not.
        /// </summary>
        public Boolean Imported
        {
            get { return _imported; }
            set { _imported = value; }
        }
        #endregion
    }
}
