/*
 * Print job element validated under the Job base. It is a composite of child elements, supports
 * job element operations and layer job access, and can be cloned. It carries printer, paper,
 * copies and priority settings, import and export flags, color calibration, status and progress,
 * timestamps, spot sets and paper tint options. It also answers whether it contains job labels,
 * job strips, strips or images.
 */
using System;
using System.Collections.Generic;

using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes.Types;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Layers;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.Dialog;

namespace QUARORIO.Caching.Interfaces
{
    [ValidationBase(Base = UpdateBase.Job)]
    public interface IJob : IJobElement, IChilds, ICloneable, Caching.JobElements.IJobElementOperation, IComposite, ILayerJobsAccess
    {
        /// <summary>
        /// Name carries both the Common and Name use cases, so it is validated under each.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        [ValidationUseCase(UseCase = UpdateUseCase.Name)]
        string Name { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Printer)]
        Guid Printer { get; set; }

        /// <summary>
        /// Copies carries no validation use case, unlike Priority and Printer next to it.
        /// </summary>
        int Copies { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        int  Priority { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.PaperSize)]
        Guid PaperSizeID { get; set; }

        IJobPaperSettings PaperSettings { get; set; }

        bool IsExported { get; set; }
        
        string ImportPath { get; set; }

        bool ReadOnlyImport { get; set; }

        bool AutoPlacement { get; set; }

        bool AutoFinish { get; set; }

        /// <summary>
        /// SerialNumber is read-only, as it is on IFrame.
        /// </summary>
        string SerialNumber { get; }

        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        Guid NestingTemplateID { get; set; }

        PrintJobPurpose Purpose { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessCalibration)]
        IColorProcessCalibration ColorProcess { get; set; }

        string Message{ get; set; }
        string Comment{ get; set; }

        /// <summary>
        /// Two status members exist, State as a PrintStatus and WaitForUserActionState, and neither
        /// is tagged for validation.
        /// </summary>
        PrintStatus State { get; set; }
        
        WaitForUserActionUseCase WaitForUserActionState { get; set; }

        DateTime Created { get; set; }
             
        DateTime LastPrinted { get; set; }

        int Progress { get; set; }

        bool IsImported { get; set; }

        bool IsEmbedded { get; set; }

        Guid ContextID { get; set; }

        /// <summary>
        /// LastUpdate is a long, while Created and LastPrinted are DateTime values.
        /// </summary>
        long LastUpdate { get; set; }
       
        ChangeResource OriginalChangeSource { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.SpotColorDB)]
        IEnumerable<ISpotSetItem> SpotSetItems { get; set; }

        bool HasJobLabel();

        bool HasJobStrip();

        bool HasStrip();

        bool HasImage();

        /// <summary>
        /// PaperTintSimulation is tagged with both OpenColor and PaperTint. GaplessPaperTint has
        /// only PaperTint.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.OpenColor)]
        [ValidationUseCase(UseCase = UpdateUseCase.PaperTint)]
        bool PaperTintSimulation { set; get; }

        [ValidationUseCase(UseCase = UpdateUseCase.PaperTint)]
        bool GaplessPaperTint { set; get; }

        string JobStatusEmailSettingsXml { get; set; }

        JobType JobType { get; set; }

        long DongleSerialNumber { get; set; }


        Subset WorkflowPagesSubset { get; set; }
    }
}
