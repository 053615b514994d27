/*
 * Carries the data of a selection change in the overview table: the column and row GUIDs, the
 * cell's string value and its CellType. The constructor sets all four, and each stays writable
 * afterwards.
 */
using System;
using System.Windows.Forms;

namespace QUARORIO.Controls.OverviewTable
{
    public class SelectionChangedEventArgs : EventArgs
    {
        private System.Guid _columnGuid;
        private System.Guid _rowGuid;
        private string _cellValue;
        private CellType mCellType;

        #region Properties
        
        /// <summary>
        /// Property for the Column Guid
        /// </summary>
        public Guid ColumnGuid
        {
            get { return _columnGuid; }
            set { _columnGuid = value; }
        }

        /// <summary>
        /// Property for the Row Guid
        /// </summary>
        public Guid RowGuid
        {
            get { return _rowGuid; }
            set { _rowGuid = value; }
        }

        /// <summary>
        /// Property for the Cell value
        /// </summary>
        public string CellValue
        {
            get { return _cellValue; }
            set { _cellValue = value; }
        }
        public CellType TheCellType
        {
            get { return mCellType; }
            set { mCellType = value; }
        }
        #endregion 

        /// <summary>
        /// Copies the four arguments unchanged and checks none of them, so Guid.Empty or a null
        /// cellValue pass straight through.
        /// </summary>
        public SelectionChangedEventArgs(System.Guid columnGuid, System.Guid rowGuid, string cellValue, CellType iCellType)
        {
            _columnGuid = columnGuid;
            _rowGuid = rowGuid;
            _cellValue = cellValue;
            mCellType = iCellType;
        }
    }
}
