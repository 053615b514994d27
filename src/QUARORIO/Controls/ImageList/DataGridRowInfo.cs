/*
 * Holds the display state of one row in a tree-shaped grid: its id, parent frame item, whether it
 * is a parent row, whether it has children, whether it is the last child and whether it is
 * expanded. All values are fixed when the row is built, except IsExpanded, which is the only one
 * that can be set afterwards.
 */
using QUARORIO.CPTypes.FrameInfoHelper;
using System;

namespace QUARORIO.Controls.ImageList
{
    public class DataGridRowInfo
    {
        #region Fields

        private Guid _rowId;
        private FrameItem _parent;
        private bool _isParentRow;
        private bool _hasChildren;
        private bool _isExpanded;
        private bool _isLastChild;

        #endregion

        #region Properties

        public Guid RowId
        {
            get
            {
                return _rowId;
            }
        }
        public FrameItem Parent
        {
            get
            {
                return _parent;
            }
        }
        public bool IsParentRow
        {
            get
            {
                return _isParentRow;
            }
        }
        public bool HasChildren
        {
            get
            {
                return _hasChildren;
            }
        }
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
            }
        }
        public bool IsLastChild
        {
            get
            {
                return _isLastChild;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// isParent sets IsParentRow and lastChild sets IsLastChild. The values are stored without
        /// checks, so parent may be null and the flags may be combined in any way.
        /// </summary>
        public DataGridRowInfo(Guid rowId, FrameItem parent, bool isParent, bool hasChildren, bool isExpanded, bool lastChild)
        {
            _rowId = rowId;
            _parent = parent;
            _isParentRow = isParent;
            _hasChildren = hasChildren;
            _isExpanded = isExpanded;
            _isLastChild = lastChild;
        }

        #endregion
    }
}
