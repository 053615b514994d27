/*
 * Defines measurement strip settings in two layers. IStripBase combines IJobElement,
 * IMeasureInternal and IIndexChannelDefinitionInternal with strip type ID, enable flag, read-only
 * colorspace, position, measurement device, one-bit flag, processing type, strip type, default
 * type and context ID, all under the Common validation use case. IStrip adds a name, a user enable
 * switch, a Windows Forms anchor, a printer-internal-strip preference and a logo ID, and marks
 * itself with the Strip validation base.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes;
using System;
using System.Windows.Forms;

// ReSharper disable InconsistentNaming

namespace QUARORIO.Caching.Interfaces
{
    using Types = QUARORIO.CPTypes.Types;
    public interface IStripBase : IJobElement, IMeasureInternal, IIndexChannelDefinitionInternal
    {
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        Guid StripTypeID { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        bool Enable { get; set; }
        /// <summary>
        /// Has only a getter but still carries the Common use case.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        Types.ColorSpace StripColorspace { get; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        LabelStripPosition Position { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        Guid MeasurementDevice { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        bool IsOneBit { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        StripProcessingType TypeOfStripProcessing { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        Types.StripType TypeOfStrip { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        Types.StripDefaultType StripDefaultType { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        Guid ContextID { get; set; }
    }

    [ValidationBase(Base = UpdateBase.Strip)]
    public interface IStrip : IStripBase, IMeasureInternal, IIndexChannelDefinitionInternal
    {
        /// <summary>
        /// Name and Anchor are the only IStrip members without a validation use case attribute.
        /// </summary>
        string Name { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        bool UserEnabledStrip { get; set; }
        AnchorStyles Anchor { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        bool UsePrinterInternalStripIfAvailable { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        Guid LogoID { get; set; }
    }
}
