/*
 * Printer-type header cell with no drop area, built with an empty Guid for its base; its own ID is
 * a separate settable field.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using QUARORIO.Controls.WorkflowView.Enums;

namespace QUARORIO.Controls.WorkflowView.ControlParts
{
    /// <summary>
    /// Represents Printer Header Cell in Place table
    /// </summary>
    class HeaderPrinterCell : DataGridViewBaseCell
    {
        #region Variables

        private Guid _id;

        #endregion

        #region Constructor

        public HeaderPrinterCell():
            base(CellBackgroundStyle.Default, CellDragBorderPart.NotDropArea, CellDrawStringStyle.Default, CellType.Printer, Guid.Empty)
        {
            // Starts with a 1 by 1 pixel bitmap as its value instead of null.
            Value = new Bitmap(1, 1);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Independent of the Guid.Empty given to the base constructor; stays Guid.Empty until set.
        /// </summary>
        public Guid ID { get { return _id; } set { _id = value; } }

        #endregion
    }
}
