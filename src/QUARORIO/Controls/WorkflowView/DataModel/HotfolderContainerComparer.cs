/*
 * Orders hotfolders by Name using a culture-invariant, case-sensitive comparison. A null Name
 * sorts before any other name.
 */
using System;
using System.Collections.Generic;

using QUARORIO.Controls.WorkflowView.Interfaces;

namespace QUARORIO.Controls.WorkflowView.DataModel
{
    public class HotfolderContainerComparer : IComparer<IHotfolderContainer>
    {
        #region Methods

        public int Compare(IHotfolderContainer x, IHotfolderContainer y)
        {
            return String.Compare(x.Name, y.Name, StringComparison.InvariantCulture);
        }

        #endregion Methods
    }
}
