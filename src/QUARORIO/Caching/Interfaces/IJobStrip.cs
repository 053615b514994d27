using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Caching.Interfaces
{
    /// <summary>
    /// A strip as a node of the job tree, combining the strip members of IStripBase with
    /// IJobElement.
    /// </summary>
    [ValidationBase(Base = UpdateBase.JobStrip)]
    public interface IJobStrip : IStripBase, IJobElement
    {
        /// <summary>
        /// Name and Order share the Common use case, while ColorProcess and MesurementTerms each
        /// have their own.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        string Name { get; set; }
        /// <summary>
        /// Order is a plain int; nothing here requires it to be positive or unique among strips.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        int Order { get; set; }

        /// <summary>
        /// Color process used for this strip
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        IColorProcessStandard ColorProcess { get; set; }

        /// <summary>
        /// Mesurement Terms for this strip - color tolerances and white point.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.MeasurementTerms)]
        IMeasurementTerms MesurementTerms { get; set; }

        /// <summary>
        /// Has a meaning only for external strips
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        bool UsePrinterInternalStripIfAvailable { get; set; }

        /// <summary>
        /// For a cali strip that has noPaperSpeed set to true , this channel collection grows when an unknown spot color is provided upon soft proofing.
        /// In StripElementInfos spot color information is stored as a string in spotColorNames. This receives a channels collection again later when it is 
        /// transformed to StripElementInfo in ProofRefGeneratorMain/StripUtil.SetStripElementInfo. 
        /// In case the strip does not have noPaperSpeed set to true, this channel collection hold the channels from the accmodified strip element.
        /// </summary>
        IBackgroundChannels BackgroundChannels { get; set; }
    }
}
