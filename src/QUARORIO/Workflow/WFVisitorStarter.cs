/*
 * Runs validation visitors over a workflow element tree, choosing them by the update group passed
 * to Launch. Single-visitor groups store the visitor's result in _lastResult and record it when it
 * fails, while Printer, UpdatePrinterFilter and RIPSettings run a fixed chain that stops at the
 * first failure. After the switch, a failed _lastResult is traced and SyncReflector.DoCheck runs
 * on the root. An exception instead is logged, the root is unlocked and the exception becomes an
 * error result. _lastResult and the error list persist across Launch calls on one instance.
 */
namespace QUARORIO.Workflow
{
	using System;
	using global::BasicTools;
	using global::BasicTools.Logging;
	using System.Collections.Generic;
	using QUARORIO.CPTypes.QuarorioResult;
	using QUARORIO.CP.Validation.Interfaces;
	using QUARORIO.Caching.Interfaces;
	using QUARORIO.Caching.Controllers;
	using QUARORIO.CacheStructure.JobTreeBundler;
	using QUARORIO.Controllers;
	using QUARORIO.CP.Proxy;
	using QUARORIO.Types;
	using QUARORIO.CPTypes.System;
	using QUARORIO.CP.Validation;

	[Log("Workflow")]
	public class WFVisitorStarter : TraceBase<WFVisitorStarter>,IVisitorStarter<IWorkflowElement>
	{
		/// <summary>
		/// Collects every failed visitor result and every caught exception across all Launch calls.
		/// Nothing in this class clears it, so VisitErrorList shows the whole history of this
		/// instance.
		/// </summary>
		private IList<IQuarorioResult> _errorList = new List<IQuarorioResult>();
		private ICPSystem _cpSystem;
		/// <summary>
		/// Starts as a success so the check after the switch passes before any visitor has run.
		/// Groups that store no result keep whatever value was here before.
		/// </summary>
		private IQuarorioResult _lastResult;
		private IBundler<IWorkflowElement> _bundler;

		/// <summary>
		/// A null bundler or cpSystem is only traced, not rejected. The null is still stored and
		/// later handed to the visitors.
		/// </summary>
		public WFVisitorStarter(IBundler<IWorkflowElement> bundler,ICPSystem cpSystem)
		{
			if (bundler == null)
			{
				Trace(TraceLevels.Error, "Variable bundler is null.");
			}
			if (cpSystem == null)
			{
				Trace(TraceLevels.Error, "Variable cpSystem is null.");
			}
			_bundler = bundler;
			_cpSystem = cpSystem;
			_lastResult = QuarorioResultFactory.GetSuccess();
		}

		internal IQuarorioResult LastResult
		{
			get { return _lastResult; }
		}

		public IList<IQuarorioResult> VisitErrorList
		{
			get { return _errorList; }
		}

		/// <summary>
		/// Every exception thrown inside is caught here, so callers learn of failures through
		/// VisitErrorList rather than by exceptions.
		/// </summary>
		public void Launch(UpdateGroup updateGroup, IWorkflowElement valRoot)
		{
			try
			{
				switch (updateGroup)
				{				
					case UpdateGroup.FileFilter:
					case UpdateGroup.Preflight:
						// The result of Start is discarded here, so these two groups never add to
						// the error list or change _lastResult.
						WorkflowFileFilterVisitor fileFilterVisitor = new WorkflowFileFilterVisitor(_cpSystem);
						fileFilterVisitor.Start(valRoot);
						break;
					case UpdateGroup.AddOns:
						WorkflowImageAddOnsVisitor addOnsVisitor = new WorkflowImageAddOnsVisitor(_cpSystem);
						_lastResult = addOnsVisitor.Start(valRoot);
						if (_lastResult.Succeeded == false)
						{
							_errorList.Add(_lastResult);
						}
						break;
					case UpdateGroup.DotTrap:
						WorkflowScreenSetVisitor dotTrapVisitor =
							new WorkflowScreenSetVisitor(_cpSystem, _bundler);
						_lastResult = dotTrapVisitor.Start(valRoot);
						if (_lastResult.Succeeded == false)
						{
							_errorList.Add(_lastResult);
						}
						break;
					case UpdateGroup.MarginsAnchors:
						WorkflowRipVisitor marginsRipVisitor = new WorkflowRipVisitor(_cpSystem);
						_lastResult = marginsRipVisitor.Start(valRoot);
						if (_lastResult.Succeeded == false)
						{
							_errorList.Add(_lastResult);
						}
						break;
					case UpdateGroup.PaperSize:
						WorkflowPaperSizeVisitor paperSizeVisitor = new WorkflowPaperSizeVisitor(_cpSystem);
						_lastResult = paperSizeVisitor.Start(valRoot);
						if (_lastResult.Succeeded == false)
						{
							_errorList.Add(_lastResult);
						}
						break;
					// Runs the color process, RIP, background channel, image add-ons and screen
					// detection visitors in that order. Each break inside an if leaves the switch,
					// so a failure from the RIP visitor records that one error and skips the last
					// three visitors.
					case UpdateGroup.Printer:
						IVisitorLauncher<IWorkflowElement> colorVM = 
							WorkflowVisitorFactory.GetWorkflowColorProcessVisitor(_cpSystem);
						_lastResult = colorVM.Start(valRoot);
						if (_lastResult.Succeeded == false)
						{
							_errorList.Add(_lastResult);
							break;
						}
						IVisitorLauncher<IWorkflowElement> ripVM =
							WorkflowVisitorFactory.GetWorkflowRipVistor(_cpSystem);
						_lastResult = ripVM.Start(valRoot);
						if (_lastResult.Succeeded == false)
						{
							_errorList.Add(_lastResult);
							break;
						}
						IVisitorLauncher<IWorkflowElement> bgVM =
							WorkflowVisitorFactory.GetWorkflowBackgroundChannelVisitor(_cpSystem);
						_lastResult = bgVM.Start(valRoot);
						if (_lastResult.Succeeded == false)
						{
							_errorList.Add(_lastResult);
							break;
						}
						WorkflowImageAddOnsVisitor addOnsVM =
							new WorkflowImageAddOnsVisitor(_cpSystem);
						_lastResult = addOnsVM.Start(valRoot);
						if (_lastResult.Succeeded == false)
						{
							_errorList.Add(_lastResult);
							break;
						}
						IVisitorLauncher<IWorkflowElement> sdVM =
							new WorkflowScreenDetectionVisitor(); 
						_lastResult = sdVM.Start(valRoot);
						if (_lastResult.Succeeded == false)
						{
							_errorList.Add(_lastResult);
						}
						break;
					// Runs the filter visitor and then the RIP visitor, with the same
					// stop-at-first-failure rule as the Printer chain.
					case UpdateGroup.UpdatePrinterFilter:
						WorkflowFilterVisitor filterVisitor =
							new WorkflowFilterVisitor(_cpSystem);
						_lastResult = filterVisitor.Start(valRoot);
						if (_lastResult.Succeeded == false)
						{
							_errorList.Add(_lastResult);
							break;
						}
						IVisitorLauncher<IWorkflowElement> ripVis =
							WorkflowVisitorFactory.GetWorkflowRipVistor(_cpSystem);
						_lastResult = ripVis.Start(valRoot);
						if (_lastResult.Succeeded == false)
						{
							_errorList.Add(_lastResult);
						}
						break;
					// Runs the printer visitor and then the color process visitor; a printer
					// failure skips the color step.
					case UpdateGroup.RIPSettings:
						WorkflowPrinterVisitor rvisitor =
							new WorkflowPrinterVisitor(_cpSystem);
						_lastResult = rvisitor.Start(valRoot);
						if (_lastResult.Succeeded == false)
						{
							_errorList.Add(_lastResult);
							break;
						}
						IVisitorLauncher<IWorkflowElement> cVM =
							WorkflowVisitorFactory.GetWorkflowColorProcessVisitor(_cpSystem);
						_lastResult = cVM.Start(valRoot);
						if (_lastResult.Succeeded == false)
						{
							_errorList.Add(_lastResult);
						}
						break;
					// Both groups run only the color process visitor.
					case UpdateGroup.TreeStructure:
					case UpdateGroup.ApplicationColor:
						IVisitorLauncher<IWorkflowElement> vm =
							WorkflowVisitorFactory.GetWorkflowColorProcessVisitor(_cpSystem);
						_lastResult = vm.Start(valRoot);
						if (_lastResult.Succeeded == false)
						{
							_errorList.Add(_lastResult);
						}
						break;
					// These groups run no visitor and fall through to the checks after the switch
					// without touching _lastResult.
					case UpdateGroup.Approve:
					case UpdateGroup.Collaborate:
					case UpdateGroup.Continue:
					case UpdateGroup.Details:
					case UpdateGroup.FinishAndDestination:
					case UpdateGroup.Initialization:
					case UpdateGroup.JobClose:
					case UpdateGroup.JobFailed:
					case UpdateGroup.JobProcessed:
					case UpdateGroup.JobProcessing:
					case UpdateGroup.JobSubmited:
					case UpdateGroup.JobSubmitFailed:
					case UpdateGroup.LoadError:
					case UpdateGroup.LoadXMLResult:
					case UpdateGroup.Margins:
					case UpdateGroup.MultiStart:
					case UpdateGroup.MultiUpXY:
					case UpdateGroup.Naming:
					case UpdateGroup.NotifyMaterialSwitch:
					case UpdateGroup.NotifyInk:
					case UpdateGroup.PrintingPolicyExValue:
					case UpdateGroup.Proof:
					case UpdateGroup.Proof_Print:
					case UpdateGroup.Proof_PrintSample:
					case UpdateGroup.Proof_JobCheckBox:
					case UpdateGroup.Proof_JobDPMonitor:
					case UpdateGroup.Proof_PDF:
					case UpdateGroup.Proof_View:
					case UpdateGroup.Proof_ViewDigital:
					case UpdateGroup.Proof_WebApprovalDownloadShare:
					case UpdateGroup.ProofActionsState:
					case UpdateGroup.ProofRipStart:
					case UpdateGroup.ProofRipFailed:
					case UpdateGroup.ProofRipDone:
					case UpdateGroup.ProofSaveToPDFFailed:
					case UpdateGroup.ProofSaveToPDFDone:
					case UpdateGroup.ProofSoftProofFailed:
					case UpdateGroup.ProofSoftProofDone:
					case UpdateGroup.ProofDigitalProofDone:
					case UpdateGroup.ProofDelete:
					case UpdateGroup.ProofZoom:
					case UpdateGroup.ProofState:
					case UpdateGroup.ProofDepreciated:
					case UpdateGroup.ProofImposed:
					case UpdateGroup.ProofPrintingCondition:
					case UpdateGroup.ProofFinishingStep:
					case UpdateGroup.ProofScreensColorant:
					case UpdateGroup.ProofScreensSettings:
					case UpdateGroup.ProofPaperSimulation:
					case UpdateGroup.ProofViewConditionsEnable:
					case UpdateGroup.ProofViewConditionsColorants:
					case UpdateGroup.ProofGamut:
					case UpdateGroup.ProofOverprint:
					case UpdateGroup.ProofWdIK:
					case UpdateGroup.ProofClassicVisualiser:
					case UpdateGroup.ProofMarginsRegistrationBars:
					case UpdateGroup.ProofMarginsMarginsOnly:
					case UpdateGroup.ProofMarginsClipContentToMargins:
					case UpdateGroup.ProofMarginsBleedingCMYK:
					case UpdateGroup.ProofMarginsBleedingSpot:
					case UpdateGroup.ProofCrossOverCMYK:
					case UpdateGroup.ProofCrossOverSpot:
					case UpdateGroup.ProofCrossOverEnable:
					case UpdateGroup.ProofCompensationEnable:
					case UpdateGroup.ProofDensity:
						break;
					// An unlisted group is only traced. No result is recorded, and DoCheck still
					// runs afterwards.
					default:
						this.Trace(TraceLevels.Error, "Unknown update group: " + updateGroup.ToString());
						break;
				}
				// Because _lastResult outlives the call, a failure left from an earlier Launch is
				// traced again when this call stored no new result.
				if (_lastResult.Succeeded == false)
				{
					this.Trace(_lastResult);
				}
				// Runs on every path that reaches the end of the try block, including groups that
				// ran nothing and chains that stopped at a failure.
				SyncReflector.DoCheck(valRoot);
			}
			catch (Exception LException)
			{
				// An exception skips DoCheck and may leave the tree partly processed. The root is
				// unlocked before the exception is turned into an error result.
				Logging.LogException(LException);
				UnlockTree(valRoot);
				_errorList.Add(QuarorioResultFactory.GetErrorFromException(LException));
			}		
		}

		/// <summary>
		/// Acts only on the node passed in, not on its children, and only when that node implements
		/// ISyncItem. It calls Unlock with true and then with false.
		/// </summary>
		void UnlockTree(IWorkflowElement curNode)
		{
			if (curNode is ISyncItem)
			{
				((ISyncItem)curNode).Unlock(true);
				((ISyncItem)curNode).Unlock(false);
			}
		}
	}
}
