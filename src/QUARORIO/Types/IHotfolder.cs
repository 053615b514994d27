/*
 * Describes a hotfolder, a cached workflow element under the Hotfolder validation base. It holds
 * an input path with subfolder search and timing options, NT spooler and AppleTalk/PPD settings,
 * cleanup/backup parameters and a file filter. Members are grouped by update use case: Common for
 * type, ruleset Guid and state; Input for path and scanning options; CleanupBackup for cleanup
 * settings; NotDefined for the filter.
 */
using System;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Workflow;

namespace QUARORIO.Types
{
    [ValidationBase(Base = UpdateBase.Hotfolder)]
	public interface IHotfolder
		: IWorkflowElement
		, QUARORIO.Caching.Interfaces.IElement
	{
		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		HotfolderType HotfolderType { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		Guid RulesetForSmartHotfolder { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		HotFolderState CurrentState { get; set;  }

		/// <summary>
		/// Path and SetPath carry both the Input and CleanupBackup use cases, so a path change
		/// belongs to both groups.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.Input)]
		[ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
		string Path { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Input)]
		[ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
		void SetPath(string path);

		[ValidationUseCase(UseCase = UpdateUseCase.Input)]
		Boolean SearchSubFolder { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Input)]
		string SubFolderType { get; set; }

		/// <summary>
		/// Recursive is an Int32 next to the Boolean SearchSubFolder, and unlike the other input
		/// options it carries a BundlerLatencyPeriod of 200.
		/// </summary>
		[BundlerLatencyPeriod(200)]
		[ValidationUseCase(UseCase = UpdateUseCase.Input)]
		Int32 Recursive { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Input)]
		Boolean IgnoreCreationTime { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Input)]
		Boolean IgnoreModificationTime { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Input)]
		Int32 WaitBeforeProcessing { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Input)]
		Boolean UseNTPrinter { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Input)]
		String NTSpooler { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Input)]
		Boolean UseAsAppleTalkPrinter { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Input)]
		String PPDFile { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.CleanupBackup)]
		ICleanupBackupParams CleanupSettings { get; set; }

		/// <summary>
		/// Filter is the Workflow-namespace IFileFilter of name, prefix and appendix ignore lists,
		/// not the IFilterTemplate used by IWorkflow.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.NotDefined)]
		IFileFilter Filter { get; set; }
	}
}
