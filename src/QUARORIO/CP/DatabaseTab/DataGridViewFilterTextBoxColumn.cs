/*
 * Declares a grid column whose template cell is the collapsible spanned cell and whose header cell
 * is a filter header cell. The DropDown, DropDownEnabled and Filtered properties forward to that
 * header cell, and sorting is left to code.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace QUARORIO.CP.DatabaseTab
{
    public class DataGridViewFilterTextBoxColumn:DataGridViewColumn
    {
        public DataGridViewFilterTextBoxColumn()
            : base(new DataGridViewCollapsibleSpannedCell())
        {
            // The properties below cast HeaderCell to the filter header type, so they throw
            // InvalidCastException if a different kind of header cell is assigned.
            base.DefaultHeaderCellType = typeof(DataGridViewFilterColumnHeaderCell);
            this.SortMode = DataGridViewColumnSortMode.Programmatic;
        }

        /// <summary>
        /// Hides the base property and always reports the filter header type; it cannot be set
        /// through this type.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Type DefaultHeaderCellType { get { return typeof(DataGridViewFilterColumnHeaderCell); } }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ToolStripDropDownMenu DropDown
        {
            get
            {
                return ((DataGridViewFilterColumnHeaderCell)this.HeaderCell).DropDown;
            }
            set
            {
                ((DataGridViewFilterColumnHeaderCell)this.HeaderCell).DropDown = value;
            }
        }

        /// <summary>
        /// DefaultValue only tells the designer when to serialize the property; the real value is
        /// whatever the header cell holds.
        /// </summary>
        [DefaultValue(true)]
        public bool DropDownEnabled
        {
            get
            {
                return ((DataGridViewFilterColumnHeaderCell)this.HeaderCell).FilterEnabled;
            }
            set
            {
                ((DataGridViewFilterColumnHeaderCell)this.HeaderCell).FilterEnabled = value;
            }
        }
       
        [DefaultValue(false)]
        public bool Filtered
        {
            get
            {
                return ((DataGridViewFilterColumnHeaderCell)this.HeaderCell).IsFiltered;
            }
            set
            {
                ((DataGridViewFilterColumnHeaderCell)this.HeaderCell).IsFiltered = value;
            }
        }

        [DefaultValue(DataGridViewColumnSortMode.Programmatic), Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
        new public DataGridViewColumnSortMode SortMode
        {
            get
            {
                return base.SortMode;
            }
            set
            {
                // Automatic sorting is rejected; Programmatic and NotSortable are passed through
                // to the base column.
                if (value == DataGridViewColumnSortMode.Automatic)
                {
                    throw new InvalidOperationException("A SortMode value of Automatic is incompatible with the DataGridViewAutoFilterColumnHeaderCell type.");
                }
                base.SortMode = value;
            }
        }
    }
}
