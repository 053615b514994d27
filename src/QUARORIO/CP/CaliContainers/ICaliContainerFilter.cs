using System;
using System.Collections.Generic;

namespace QUARORIO.CP.CaliContainers
{
    /// <summary>
    /// Filters the calibration sets offered to a dialog: by printer and paper type, free text and
    /// origin. IncludeCaliContainers names sets that are shown whatever the other criteria say,
    /// ExcludedCaliContainers sets that are never shown.
    /// </summary>
    public interface ICaliContainerFilter
    {
        List<CaliContainer> IncludeCaliContainers { get; }

        List<CaliContainer> ExcludedCaliContainers { get; set; }

        /// <summary>
        /// The result of the last Update.
        /// </summary>
        List<CaliContainer> FilteredCaliContainers { get; }

        bool NoCompatiblePrinters { get; set; }

        string FreeText { get; set; }

        bool QuarorioCaliSets { get; set; }

        bool FilterQuarorioCaliSets { get; set; }

        Guid PaperType { get; set; }

        Guid PrinterType { get; set; }

        List<Guid> IncludePaperTypes { get; set; }

        List<Guid> IncludePrinterTypes { get; set; }

        /// <summary>
        /// Back to the default criteria: only activated sets, no free text, no type restriction.
        /// </summary>
        void Reset();

        /// <summary>
        /// Refills the filtered list from all sets.
        /// </summary>
        void Update();
    }
}
