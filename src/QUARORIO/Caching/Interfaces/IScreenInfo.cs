/*
 * Declares the settable screen values of one element, with the four screen values tagged for a
 * single validation use case.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes;

namespace QUARORIO.Caching.Interfaces
{
    using Types = QUARORIO.CPTypes.Types;
    /// <summary>
    /// One screen's frequency, angle, unit and type, all tagged ScreenInfo. ModeOfLastSearch
    /// carries no tag.
    /// </summary>
    public interface IScreenInfo
    {
        [ValidationUseCase(UseCase = UpdateUseCase.ScreenInfo)]
        double ScreenFreq { get; set; }       
        /// <summary>
        /// The interface sets no range for the angle; any double value can be assigned.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ScreenInfo)]
        double ScreenAngle { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.ScreenInfo)]
        ScreenSizeUnit FreqUnit { get; set; }
        /// <summary>
        /// The Types alias resolves ScreenState from QUARORIO.CPTypes.Types, not from the other
        /// imported namespaces.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ScreenInfo)]
        Types.ScreenState ScreenType { get; set; }
        SearchMode ModeOfLastSearch { get; set; }        
    }
}
