/*
 * Defines a workflow as a cloneable, cached element under the Workflow validation base. It gathers
 * sub-settings defined by the other interfaces: one-bit search modes, cleanup, color management,
 * filter template, image processing, input separation, prerequisite job elements and RIP
 * properties. It also holds a hotfolder Guid, per-printer properties keyed by printer instance
 * Guid, and scheduling values such as copies, priority, state and printing time. Most members
 * carry an update use case tag; Unit, PutOnHoldConnectJob, ReadOnlyPrinterSettings,
 * SequenceOrderIndex and GaplessPaperTint carry none.
 */
using System;
using System.Collections.Generic;

using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.Interfaces.Dialog;

namespace QUARORIO.Types
{
    [ValidationBase(Base = UpdateBase.Workflow)]
	public interface IWorkflow
		: IWorkflowElement
        , ICloneable
		, QUARORIO.Caching.Interfaces.IElement
	{
		LengthUnit Unit { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		IOneBitSearchModes OneBitSearchModes { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
		ICleanupBackupParams CleanupSettings { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
		IColorManagement ColorManagementSettings { get; set; }

		[BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		Int32 Copies { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		Boolean JobCopiesForNesting { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		WorkflowState CurrentWorkflowState { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Filter)]
        IFilterTemplate Filter { get; set;  }

		/// <summary>
		/// The hotfolder is held as a Guid under the Input use case, not as an IHotfolder object.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.Input)]
		Guid Hotfolder { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        IImageProcessing ImageProcessSettings { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Separation)]
        ISeparation InputSeparation { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		Boolean IsActive { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Printer)]
		Guid NestingTemplate { get; set; }

		Boolean PutOnHoldConnectJob { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.JobElement)]
		IDefaultAdditionalJobElements PrerequisiteJobElements { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.RIP)]
		IRipProperties RipSettings { get; set; }

		/// <summary>
		/// WFPrinterSettings can be replaced as a whole; AddWorkflowPrinterProperties and
		/// RemoveWorkflowPrinterProperties change single entries by printer instance Guid.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.Printer)]
		IDictionary<Guid, IWFPrinterProperties> WFPrinterSettings { get; set; }

		/// <summary>
		/// Getter only and untagged, with the same Guid-to-IWFPrinterProperties types as
		/// WFPrinterSettings.
		/// </summary>
		IDictionary<Guid, IWFPrinterProperties> ReadOnlyPrinterSettings { get; }

		[ValidationUseCase(UseCase = UpdateUseCase.Printer)]
		void AddWorkflowPrinterProperties(Guid printerInstanceID, IWFPrinterProperties relatedPrinterProperties);

		[ValidationUseCase(UseCase = UpdateUseCase.Printer)]
		void RemoveWorkflowPrinterProperties(Guid printerInstanceID);

		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		DateTime PrintingTime { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		Int32 Priority { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		Subset Subset { get; set; }

		Int32 SequenceOrderIndex { get; set; }

		/// <summary>
		/// PaperTintSimulation is tagged PrinterRelated, while GaplessPaperTint below has no tag.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.PrinterRelated)]
		Boolean PaperTintSimulation { get; set; }

		Boolean GaplessPaperTint { get; set; }

		/// <summary>
		/// Remote export uses this flag, the local-print flag and RemoteSiteId, all under the
		/// Printer use case.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.Printer)]
		Boolean ExportJobForRemoteProofing { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Printer)]
		Boolean PrintOnLocalPrinterBeforeExporting { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Printer)]
		Guid RemoteSiteId { get; set; }
	}
}
