/*
 * Orders printers by PrinterName using a culture-invariant, case-sensitive comparison. A null name
 * sorts before any other name.
 */
using System;
using System.Collections.Generic;

using QUARORIO.Controls.WorkflowView.Interfaces;

namespace QUARORIO.Controls.WorkflowView.DataModel
{
    public class PrinterContainerComparer : IComparer<IPrinterContainer>
    {
        #region Methods

        public int Compare(IPrinterContainer x, IPrinterContainer y)
        {
            return string.Compare(x.PrinterName, y.PrinterName, StringComparison.InvariantCulture);
        }

        #endregion Methods
    }
}
