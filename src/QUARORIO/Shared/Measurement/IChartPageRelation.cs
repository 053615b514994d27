using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// Marked ComVisible(false), so it stays hidden from COM even if the assembly is exposed.
    /// </summary>
    [ComVisible(false)]
    public interface IChartPageRelation
    {
        /// <summary>
        /// Gets or sets a list of all charts and related charts that belong together during the calibration process. 
        /// </summary>
        /// <value>
        /// Multiple entries if Prelin is needed.
        /// </value>
        LinkedList<IChartPage> AllRelatedChartPagesForCalibration { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether [multiple charts allowed per job].
        /// This is only true for multi-use Wizard, forbidden if Prelin is needed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [multiple charts allowed per job]; otherwise, <c>false</c>.
        /// </value>
        Boolean AreMultipleChartsPerJobAllowed { get; set; }
        
        /// <summary>
        /// Returns the pages that belong with this one; the result is a list, not the linked list
        /// held above.
        /// </summary>
        IList<IChartPage> GetSiblings();
    }
}
