/*
 * Walks a job tree as a visitor and sets each image's one-bit proof type to dot proof or
 * descreening. VisitJob first derives, from the job printer's calibration set, whether its print
 * mode configuration allows dot proof, and every image visited afterwards uses that flag.
 * VisitFrame records the IDs of images that sit directly under a frame as root images and, when a
 * workflow cache was given, loads the frame's workflow. VisitImage routes root and nested images
 * to handlers that take a starting proof choice and narrow it through printer, license, profile
 * and bit-depth checks. The flag, the root list and the current workflow are instance state that
 * persists across Start calls.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.CacheStructure.Controllers.Base;
using QUARORIO.Caching;
using BasicTools.Logging;
using QUARORIO.CP.Printer;
using QUARORIO.Types;
using IWorkflow = QUARORIO.Types.IWorkflow;
using System.Linq;

namespace QUARORIO.Caching.Controllers
{
	[Log("Image")]
	internal class DotProofEnabler : VisitorBase<DotProofEnabler>, IVisitorLauncher<IJobElement>
	{
		private IProductInfo _productInfo;
		private IPrinterTypePool _printerTypePool;
		private IPrinterPool _printerPool;
        private IWorkflowCache _workflowCache;
		/// <summary>
		/// IDs of images found directly under a frame. VisitImage uses membership here to tell root
		/// images from nested ones. Nothing removes entries, so the list grows across frames.
		/// </summary>
		private List<Guid> _detectedRootImages = new List<Guid>();
		private bool _workflowJobVisitStrategy;
		private IWorkflow _currentWorkflow;
		/// <summary>
		/// Stays false until VisitJob finds a calibration set that allows dot proof. While it is
		/// false, IsDotProofAvailable ANDs it in and every image ends up with descreening.
		/// </summary>
		private bool _dotProofAllowedByJobsPrinterContext;

		/// <summary>
		/// Without a workflow cache, _workflowJobVisitStrategy stays false and _currentWorkflow
		/// stays null. Each image's proof choice then starts at true and is decided only by the
		/// checks in IsDotProofAvailable.
		/// </summary>
		public DotProofEnabler(IProductInfo productInfo, IPrinterTypePool printerTypePool, IPrinterPool printerPool)
		{
			// Check parameters
			if (productInfo == null || printerPool == null || printerTypePool == null)
			{
				Assert("productInfo == null || printerPool == null || printerTypePool == null");
				throw(new ArgumentNullException());
			}
			_printerTypePool = printerTypePool;
			_printerPool = printerPool;
			_productInfo = productInfo;
		}

        /// <summary>
        /// Turns on the workflow strategy. Each frame holding an image then looks up its workflow
        /// by frame.WorkflowID, and that workflow, or the image's own stored proof type, supplies
        /// the starting choice.
        /// </summary>
        public DotProofEnabler(IProductInfo productInfo, IPrinterTypePool printerTypePool, IPrinterPool printerPool, IWorkflowCache workflowCache)
        {
            // Check parameters
            if (productInfo == null || printerPool == null || printerTypePool == null || workflowCache == null)
            {
                Assert("productInfo == null  || printerTypePool == null || printerPool == null || workflowCache == null");
                throw (new ArgumentNullException());
            }
            _printerTypePool = printerTypePool;
            _printerPool = printerPool;
			_productInfo = productInfo;
            _workflowCache = workflowCache;
            _workflowJobVisitStrategy = true;
        }

		#region IVisitorLauncher

		public IQuarorioResult Start(IJobElement jobRoot)
		{
			return VisitChildPattern.VisitChild(this, jobRoot);
		}
		#endregion

		#region IVisitor
		public override IQuarorioResult VisitJob(Job job)
		{
			Trace(TraceLevels.Verbose, ".VisitJob()");
			//1. Get Linearisation profile
			//2. Check if Linearisation profile is IMX
			//3. Get PrinterCaliset based on printer type and colorprocess
			//4. Get contex from PrinterCaliset
			Guid printerTypeId = _printerPool.GetPrinterTypeID(job.Printer);
			// The calibration set is built from the printer's type ID and the job's color process.
			// If none is built, the flag keeps its previous value.
			PrinterCalisetBinding calibrationSet =
				PrinterUtil.BuildPrinterCalisetBinding(_printerTypePool, printerTypeId, job.ColorProcess);
			if (calibrationSet != null)
			{
				_dotProofAllowedByJobsPrinterContext =
					calibrationSet.CurrentPrintmodeConfigurationForCaliset.IsDotProofAvailable();
			}
			// Children are visited only after the flag is set, because every image decision reads
			// it. VisitJob does not pass on the children's results and always reports success.
			foreach (var aJobElement in job.ChildsList)
			{
				VisitChildPattern.VisitChild(this, aJobElement);
			}
			return QuarorioResultFactory.GetSuccess();
		}

		public override IQuarorioResult VisitFrame(Frame frame)
		{
			Trace(TraceLevels.Verbose, ".VisitFrame()");

			IQuarorioResult huebba = QuarorioResultFactory.GetSuccess();

			// An image's ID is recorded before the image is visited, so VisitImage finds it in the
			// root list. Images nested inside other images are never recorded.
			foreach (var anItem in frame.ChildsList)
			{
				if (anItem is IImage)
				{
					IImage image = (IImage)anItem;
					_detectedRootImages.Add(anItem.ID);
                    if (_workflowJobVisitStrategy)//If this is running as part of Workflow use case
                    {
                        // The workflow is only replaced when a frame contains an image, so the
                        // last loaded workflow carries over to later frames.
                        _currentWorkflow = _workflowCache.Get(frame.WorkflowID);
                    }
                }

				VisitChildPattern.VisitChild(this, anItem);
			}
			return QuarorioResultFactory.GetSuccess();
		}

		public override IQuarorioResult VisitImage(ImageDef image)
		{
			Trace(TraceLevels.Verbose, ".VisitImage()");

		    var jobElement = (IJobElement)image;
		    // Root and nested images go to separate handlers. A failed handler result is returned
		    // at once and stops descent into that image's children.
		    if (_detectedRootImages.Contains(jobElement.ID))
			{
				IQuarorioResult huebba = EnableDotProof4RootImage(image);
				if (!huebba.Succeeded)
				{
					return huebba;
				}
			}
			else
			{
				IQuarorioResult huebba = EnableDotProof4ChildsImage(image);
				if (!huebba.Succeeded)
				{
					return huebba;
				}
			}
			//------------------------------------------------------
			// Go deeply
			foreach (var anItem in image.ChildsList)
			{
				// Images reached here are not in the root list, so they take the child handler.
				VisitChildPattern.VisitChild(this, anItem);
			}
			return QuarorioResultFactory.GetSuccess();
		}

		#endregion

		#region operations
		/// <summary>
		/// With a workflow loaded, the starting choice depends on the source. If the image's source
		/// carries its own color management, the image's current proof type decides; otherwise the
		/// workflow's color-process proof type decides. Without a workflow the choice starts at
		/// true. IsDotProofAvailable can only narrow it, and the result is written back as DotProof
		/// or Descreening.
		/// </summary>
		private IQuarorioResult EnableDotProof4RootImage(IImage image)
		{
			Trace(TraceLevels.Verbose, ".EnableDotProof4Image()");

			//2. Switch appropriate image linearization to DotProof in case of license
			bool isDotProofAvailable = true;

            if (_currentWorkflow!=null)
            {
                if (image.SourceImageDescription.ProcessDefinition != null && image.SourceImageDescription.ProcessDefinition.ColorManagement != null)
                {
                    isDotProofAvailable = image.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof;
                }
                else
                {
                    isDotProofAvailable = _currentWorkflow.ColorManagementSettings.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof;
                }
            }

			IsDotProofAvailable(image, _productInfo, ref isDotProofAvailable);
			if (isDotProofAvailable)
			{
				image.ColorProcess.ProofType = (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof;
			}
			else
			{
				image.ColorProcess.ProofType = (int)global::QUARORIO.CPTypes.Types.OneBitProofType.Descreening;
			}

			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Uses the same starting rules and checks as the root-image handler, so nested images end
		/// with the same proof type a root image would get.
		/// </summary>
		private IQuarorioResult EnableDotProof4ChildsImage(IImage image)
		{
			Trace(TraceLevels.Verbose, ".EnableDotProof4Image()");

			//2. Switch appropriate image linearization to DotProof in case of license
			bool isDotProofAvailable = true;

			if (_currentWorkflow!=null)
            {
                if (image.SourceImageDescription.ProcessDefinition != null && image.SourceImageDescription.ProcessDefinition.ColorManagement != null)
                {
                    isDotProofAvailable = image.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof;
                }
                else
                {
                    isDotProofAvailable = _currentWorkflow.ColorManagementSettings.ColorProcess.ProofType == (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof;
                }
			}

			IsDotProofAvailable(image, _productInfo, ref isDotProofAvailable);
			if (isDotProofAvailable)
			{
				image.ColorProcess.ProofType = (int)global::QUARORIO.CPTypes.Types.OneBitProofType.DotProof;
			}
			else
			{
				image.ColorProcess.ProofType = (int)global::QUARORIO.CPTypes.Types.OneBitProofType.Descreening;
			}

			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Narrows isDotProofAvailable in place, mostly by ANDing conditions, and the ICC-only rule
		/// forces false. Example: start true, printer flag true, MX profile in use with the license
		/// but an empty DotProofProfile gives false. For an in-use MXN profile that still passes,
		/// it switches RipOutputMode to Color1, which feeds the final bit-depth check. The returned
		/// result is always success, so the decision comes back only through the ref parameter.
		/// </summary>
		private IQuarorioResult IsDotProofAvailable(IImage image, IProductInfo productInfo,ref bool isDotProofAvailable)
		{
			isDotProofAvailable &= _dotProofAllowedByJobsPrinterContext;//Check that Dot Proof is not disabled by some printer settings (Printer Context Management Mode)

			// First throws if the profile list lacks any of the three profile types. Each as-cast
			// gives null if the matching entry is not of the expected interface.
			IMX imBase = image.ColorProcess.Profiles.First(item => (ProfileType)item.ProfileType == ProfileType.MxProfile) as IMX;
			IMXN contone = image.ColorProcess.Profiles.First(item => (ProfileType)item.ProfileType == ProfileType.MxnProfile) as IMXN;
			IICC icc = image.ColorProcess.Profiles.First(item => (ProfileType)item.ProfileType == ProfileType.ICCProfile) as IICC;

			if (imBase.InUse)
			{
				isDotProofAvailable &= productInfo.IsLicenseAvailable(Licenses.DotProof);
				isDotProofAvailable &= !String.IsNullOrEmpty(imBase.DotProofProfile);
			}

			if (contone.InUse)
			{
				isDotProofAvailable &= productInfo.IsLicenseAvailable(Licenses.ProofControlEcoSolvent);
				// The MXN dot proof profile is required in every case but one. That case is a
				// server-workflow standard run under a loaded workflow with both its dot proof and
				// contone profile names empty, and there this check is skipped.
				if (image.ColorProcess.TypeOfStandardDefinition != StandardType.ServerWorkflow || !String.IsNullOrEmpty(contone.DotProofProfile) || !String.IsNullOrEmpty(contone.ContoneProfile) || _currentWorkflow == null)
				{
					isDotProofAvailable &= !String.IsNullOrEmpty(contone.DotProofProfile);
				}

				if (isDotProofAvailable)
				{
					image.RipProperties.RipOutputMode = RipOutputMode.Color1;//if user selected DotProof, we need to switch RipOutputMode to 1
				}
				
			}

			// Runs after the ANDs above, so an image that uses only the ICC profile always gets
			// false, whatever licenses are present.
			if (icc.InUse && !contone.InUse && !imBase.InUse)//If the the only profile in use is ICC, then we ignore the Dot Proof option
			{
				isDotProofAvailable = false;
			}

			// Dot proof needs 1-bit source data or Color1 RIP output.
			bool bIsImageMatch = image.SourceImageDescription.BitsPerChannel == 1 || image.RipProperties.RipOutputMode == RipOutputMode.Color1;
			isDotProofAvailable &= bIsImageMatch;

			return QuarorioResultFactory.GetSuccess();
		}
		#endregion
	}
}
