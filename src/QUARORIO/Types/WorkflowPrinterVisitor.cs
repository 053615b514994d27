/*
 * Corrects the printer settings of a workflow and assigns a default calibration container to each
 * one. Start dispatches through VisitChildPttern, and only VisitWorkflow acts. It first forces
 * each antialiasing quality into range, then calls UpdateCaliSet. UpdateCaliSet asks
 * GetDefaultCaliContainerID for a container for each printer setting and stores it on that
 * setting's calibration set. When no container is found and the ColorSync license is absent, it
 * clears the calibration and ICC names. Finally it pushes the workflow through SyncReflector.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.CP;
using QUARORIO.CP.Standard;
using System.Collections.Generic;
using System.Dynamic;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Workflow;

namespace QUARORIO.Types
{
	#region workflow printer visitor

	/// <summary>
	/// Visitor class that walks through the printer (proof-) settings of a workflow and examines certain behaviours
	/// The rules are:
	/// - if an incorrect antialiasing quality is found (<2 or >8) set it to 8
	/// </summary>
	[ComVisible(false)]
	[Log("Printer")]
	class WorkflowPrinterVisitor : TraceBase<WorkflowPrinterVisitor>, QUARORIO.Caching.Interfaces.IVisitorLauncher<IWorkflowElement>, QUARORIO.Workflow.IVisitor
	{
		#region Variables
		private QUARORIO.CPTypes.System.ICPSystem _cpSystem;
		#endregion //Variables

		#region Constructor

		internal WorkflowPrinterVisitor(QUARORIO.CPTypes.System.ICPSystem iCpSystem)
		{
			_cpSystem = iCpSystem;
		}
		#endregion //Constructor

		#region IVisitor Implementation

		public IQuarorioResult Start(IWorkflowElement iWorkflow)
		{
			// This error is what a null workflow returns; a non-IVisited element gets an
			// ArgumentNullException result instead.
			IQuarorioResult result = QuarorioResultFactory.GetError(QuarorioResultType.CantPerformInitializeOrStartProcess);

			if (iWorkflow != null)
			{
				if (iWorkflow is IVisited)
				{
					result = VisitChildPttern.VisitChild(this, iWorkflow);
				}
				else
				{
					result = QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("workflow interface"));
				}
			}
			return result;

		}
		#endregion

		#region IVisited Implementation

		public IQuarorioResult VisitHotfolder(QUARORIO.Workflow.Hotfolder aHotfolder)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitWorkflow(WorkflowDef aWorkflow)
		{
			//Iterate through all printersettings to see if any antialiasing quality is set to an incorrect value (<2 or >8) and correct it
			foreach (IWFPrinterProperties printerSetting in aWorkflow.WFPrinterSettings.Values)
			{
				// Quality is only checked while antialiasing is on. For example, 1 or 12 becomes
				// 8, values from 2 to 8 stay as they are, and a setting with antialiasing off
				// keeps any value.
				if (printerSetting.UseAntialiasing)
				{
					if (printerSetting.AntialiasingQuality < 2 ||
				   printerSetting.AntialiasingQuality > 8)
					{
						printerSetting.AntialiasingQuality = 8;
					}
				}
			}

			// Calibration defaults are updated after the quality pass, and their result becomes
			// the result of the whole visit.
			return UpdateCaliSet(aWorkflow);
		}

		public IQuarorioResult VisitFilterTemplate(FilterTemplate aFilterTemplate)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitNestingTemplate(QUARORIO.Nesting.NestingTemplate nestingTemplate)
		{
			return QuarorioResultFactory.GetSuccess();
		}
		#endregion
		#region Private Methods

		private IQuarorioResult UpdateCaliSet(WorkflowDef aWorkflow)
		{
			IQuarorioResult result;
			foreach (KeyValuePair<Guid, IWFPrinterProperties> printerSetting in aWorkflow.WFPrinterSettings)
			{
				// The container chosen here may be null; whatever it is, it is handed to the
				// calibration set in the next call.
				CaliContainer defaultCalibration = GetDefaultCaliContainerID(printerSetting.Value.CalibrationSet.PrinterTypeID, printerSetting.Value.MediaID, printerSetting.Value.RelatedColorProcess.StandardDetailID, aWorkflow.ColorManagementSettings.ProofStandardID, printerSetting.Value.CalibrationSet.CaliContainerID);

				IQuarorioResult setDefaultResult = printerSetting.Value.CalibrationSet.SetDefaultCalibrationCaliContainerSystemNotDeactivated(_cpSystem.SystemPools, defaultCalibration, printerSetting.Value.CalibrationSet.PrinterTypeID, printerSetting.Value.MediaID, printerSetting.Key);
				// A failed set is only traced as a warning. The loop goes on with the next
				// setting, and this failure is not part of the returned result.
				TraceIf(!setDefaultResult.Succeeded, TraceLevels.Warning, setDefaultResult.UserMessage);
				// With no default container and no ColorSync license, the calibration and printer
				// ICC names are set to empty strings.
				if (defaultCalibration == null && !_cpSystem.ProductInfo.IsLicenseAvailable(Licenses.ColorSync))
				{
					printerSetting.Value.CalibrationSet.Calibration = string.Empty;
					printerSetting.Value.CalibrationSet.PrinterICC = string.Empty;
				}
			}

			//Synchronize to WorkflowDefUtil dictionary
			result = SyncDictionary(aWorkflow);
			// The returned result comes only from SyncDictionary, which returns success whenever
			// DoSync returns.
			TraceIf(!result.Succeeded, result);
			
			return result;
		}

		/// <summary>
		/// Returns null in three cases: the standard detail, proof standard and current container
		/// are all empty; the pool has no container for this printer type and paper; or the
		/// standard or detail is not found. With no standard detail, it keeps the current container
		/// if it is in the list, else takes the first one. With a detail, it keeps the current
		/// container if the detail lists it, else StandardTools picks the detail's default.
		/// </summary>
		private CaliContainer GetDefaultCaliContainerID(Guid printerTypeID, Guid paperTypeID, Guid standardDetailID, Guid proofStandardID, Guid currentCaliSetID)
		{
			if (Guid.Empty == standardDetailID && Guid.Empty == proofStandardID && Guid.Empty == currentCaliSetID)
			{
				return null;
			}

			// The two extra filters are passed as null, so the list covers all containers for this
			// printer type and paper type.
			List<CaliContainer> caliContainerList = _cpSystem.SystemPools.CaliContainers.GetCaliContainers(printerTypeID, paperTypeID, null, null);

			if (caliContainerList == null || caliContainerList.Count <= 0)
			{
				return null;
			}

			if(standardDetailID == Guid.Empty)
			{
				//when Standard is set to None. (get first available calibration in the same Rip and paper type)
				foreach (CaliContainer cali in caliContainerList)
				{
					if (cali.ID == currentCaliSetID)
					{
						return cali;
					}
				}

				return caliContainerList[0];
			}

			//-find standard based on ProofStandardID 
			Standard standard = _cpSystem.SystemPools.StdPool.GetStandard(proofStandardID);
			if (standard == null)
			{
				return null;
			}

			//find StandardDetail based on standardDetailID
			StandardDetail detail = standard.GetDetail(standardDetailID);
			if (detail == null)
			{
				return null;
			}

			// Example: the detail lists A and B. If the current container is B, B is fetched from
			// the pool by its ID; if it is C, the detail's default is returned.
			foreach (Guid caliContainerID in detail.CaliContainerIDs)
			{
				if (currentCaliSetID == caliContainerID)
				{
					return _cpSystem.SystemPools.CaliContainers.Get(currentCaliSetID);
				}
			}

			return StandardTools.GetDefaultCaliContainerForDetail(_cpSystem.SystemPools.CaliContainers, detail, null);
		}

		private IQuarorioResult SyncDictionary(WorkflowDef workflow)
		{
			//This call will sync the workflow dictionary
			Caching.Controllers.SyncReflector.DoSync(workflow);
			return QuarorioResultFactory.GetSuccess();
		}
		#endregion
	}
	#endregion
}
