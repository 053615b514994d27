/*
 * Holds measurement acceptance rules as pairs of a Use...Rule switch and its limit, covering
 * maximum age in days, maximum and average delta E, and maximum and average delta L. All ten
 * members share the MeasurementTerms validation use case.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes;

namespace QUARORIO.Caching.Interfaces
{
    public interface IMeasurementTerms
    {
        [ValidationUseCase(UseCase = UpdateUseCase.MeasurementTerms)]
        bool UseMaxAgeRule { get; set; }

        /// <summary>
        /// An integer day count, unlike the other limits, which are doubles; it pairs with
        /// UseMaxAgeRule above.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.MeasurementTerms)]
        int MaxAgeDays { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.MeasurementTerms)]
        bool UseMaxDeltaERule { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.MeasurementTerms)]
        double MaxDeltaE { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.MeasurementTerms)]
        bool UseAverageDeltaERule { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.MeasurementTerms)]
        double AverageDeltaE { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.MeasurementTerms)]
        bool UseMaxDeltaLRule { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.MeasurementTerms)]
        double MaxDeltaL { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.MeasurementTerms)]
        bool UseAverageDeltaLRule { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.MeasurementTerms)]
        double AverageDeltaL { get; set; }
    }
}
