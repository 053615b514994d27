/*
 * Holds settings for internal measurement: an on/off switch and a chart ID string, the only two
 * members tagged with the Common validation use case, plus color difference metric and calculation
 * space, out-of-gamut bounds with a gamut file, report processing modes and a preferred filter.
 */
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes;
using System.Collections.Generic;

namespace QUARORIO.Caching.Interfaces
{
    public interface IMeasureInternal
    {
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        bool MeasureInternal { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        string ChartIDString { get; set; }

        QUARORIO.BasicTypes.Definitions.ColorDifferenceMetric DifferenceMetric { get; set; }
        QUARORIO.BasicTypes.Definitions.ColorDifferenceCalculationSpace DifferenceCalculationSpace { get; set; }

        double OutOfGamutLowerBoundary { get; set; }
        double OutOfGamutUpperBoundary { get; set; }
        string GamutFile { get; set; }

        ProofControlAddOnProcessingMode MeasureReportLabelPrintMode { get; set; }
        ProofControlAddOnProcessingMode MeasureReportExternalPrinter { get; set; }
        QUARORIO.CPTypes.Types.StandardProofControlFilter PreferedSoftwareFilter { get; set; }

        /// <summary>
        /// Each entry is an ISpotMeasure with an integer index and an x/y offset.
        /// </summary>
        ICollection<ISpotMeasure> SpotMeasure { get; set; }
    }
}
