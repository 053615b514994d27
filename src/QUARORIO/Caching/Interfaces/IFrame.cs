/*
 * Frame job element, validated under the Frame base, that is also a composite of child job
 * elements. It holds context, workflow and import data, a state, a paper tint color and area,
 * brutto, netto and middle marks, and a method that tries to obtain a color process standard. The
 * paper tint area members are tagged PaperSize. The area type and the four coordinates also carry
 * a BundlerLatencyPeriod attribute.
 */
using System;
using System.Collections.Generic;

using QUARORIO.CPTypes.Types;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.RippedImage;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.Caching.Interfaces
{

    [ValidationBase(Base = UpdateBase.Frame)]
    public interface IFrame : IJobElement, IChilds, ICloneable, IComposite
    {
        Guid ContextID { get; set; }

        string ImportPath { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        FrameState State { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        List<ColorVal> PaperTintColor { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        Clip PaperTintArea { get; set; }

        /// <summary>
        /// UseArea sits beside PaperTintArea and the X/Y coordinates. The interface leaves to
        /// implementations which of these defines the area.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        bool UseArea { get; set; }

        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        PaperTintAreaType PaperTintAreaType { get; set; }

        /// <summary>
        /// X0, X1, Y0 and Y1 are independent doubles. Nothing here enforces X0 &lt;= X1 or Y0 &lt;=
        /// Y1.
        /// </summary>
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        double X0 { get; set; }

        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        double X1 { get; set; }

        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        double Y0 { get; set; }

        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        double Y1 { get; set; }

        /// <summary>
        /// SerialNumber has no setter, unlike most members of this interface.
        /// </summary>
        string SerialNumber { get; }

        string SizeXml { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        IMarkDescription MarkDescription { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        IMarker BruttoMark { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        INettoMarker NettoMark { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        IMiddleMarker MiddleMark { get; set; }

        Guid WorkflowID { get; set; }

        string VersionBuild { get; set; }
        /// <summary>
        /// Returns the standard directly rather than through an out parameter. The interface does
        /// not say what is returned when none is available.
        /// </summary>
        IColorProcessStandard TryToGetColorProcessStandard();
    }
}
