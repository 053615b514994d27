/*
 * Checks, for every printer a workflow has in use, that its background channel (undercoat)
 * settings fit the proof type and the printer's inks. Problems are added as high-rank
 * UndercoatError entries on one WorkflowBackgroundChannel result. For each printer, Validate runs
 * the proof-type check and then the ink check; both record problems as errors rather than as a
 * failed result. The ink check maps a printer instance to its type through the two pools, which
 * only the four-argument Create sets.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Types;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Db;
using QUARORIO.Localized.Resources.Properties;
using System.Diagnostics;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.CP.Validation
{
    internal sealed class WorkflowBackgroundChannelValidator : IValidator<IWorkflowElement>
    {
        private IPrinterTypePool _printerTypePool;
        private QUARORIO.CPTypes.System.IPrinterPool _printerPool;

        private WorkflowBackgroundChannelValidator()
        {

        }

        /// <summary>
        /// This constructor only traces a null cpSystem. It stores nothing, so an instance built
        /// here has no pools.
        /// </summary>
        public WorkflowBackgroundChannelValidator(ICPSystem cpSystem)
        {
            if (cpSystem == null)
            {
                Trace.TraceError(
                    string.Format("{0}: {1}: {2}",
                    base.GetType().ToString(),
                    nameof(WorkflowBackgroundChannelValidator),
                    "Variable cpSystem is null."));
            }
        }

        /// <summary>
        /// Returns null when either argument is null, so callers must check. The arguments are only
        /// tested and never kept, so the instance has no pools.
        /// </summary>
        public static IValidator<IWorkflowElement> Create(IDbCommon dbCommon, IProductInfo productInfo)
        {
            if (dbCommon == null || productInfo == null) { return null; }

            return new WorkflowBackgroundChannelValidator();
        }

        /// <summary>
        /// printerPool is not null-tested, so it can be stored as null. The pools are set by an
        /// object initializer on the private constructor.
        /// </summary>
        public static IValidator<IWorkflowElement> Create(IDbCommon dbCommon, IProductInfo productInfo, IPrinterTypePool printerTypePool, IPrinterPool printerPool)
        {
            if (dbCommon == null || productInfo == null || printerTypePool == null) { return null; }

            return new WorkflowBackgroundChannelValidator()
            {
                _printerTypePool = printerTypePool,
                _printerPool = printerPool
            };
        }

        #region IValidator Members

        IQuarorioResult IValidator<IWorkflowElement>.Validate(IWorkflowElement iWorkflowElement, ref IList<IValidatorResult<IWorkflowElement>> valResults)
        {
            // Only IWorkflow elements are checked. Anything else, or null, gives an error result
            // from ArgumentNullException and adds no result.
            if (iWorkflowElement == null || !(iWorkflowElement is IWorkflow))
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            IValidatorResult<IWorkflowElement> valRes = new ValidationResult<IWorkflowElement>(iWorkflowElement, UpdateGroup.WorkflowBackgroundChannel);
            valResults.Add(valRes);

            if(iWorkflowElement is IWorkflow)
            {
                // The keys are printer instance IDs, which the ink check uses to find the printer
                // type.
                foreach (var workflowPrinterSetting in (iWorkflowElement as IWorkflow).WFPrinterSettings)
                {
                    // Only check if the printer is in use
                    if (!workflowPrinterSetting.Value.InUse) { continue; }

                    result = ValidateProofTypeAndBackgroundChannelsContext(workflowPrinterSetting.Value, valRes);
                    // A failed check stops the loop, and the method returns the last check's
                    // result. With no printers in use, the result stays success.
                    if (!result.Succeeded) { break; }

                    result = ValidateInkAndBackgroundChannelsContext(workflowPrinterSetting.Key, workflowPrinterSetting.Value, valRes);
                    if (!result.Succeeded) { break; }
                }
            }
           
            return result;
        }

        Validatorgroup IValidator<IWorkflowElement>.Group
        {
            get { return CP.Validation.Interfaces.Validatorgroup.JMF; }
        }

        #endregion IValidator Members

        /// <summary>
        /// Adds an error when undercoat is printed with non-white while the color process has proof
        /// type None. The error takes its item and group from valRes.
        /// </summary>
        private IQuarorioResult ValidateProofTypeAndBackgroundChannelsContext(IWFPrinterProperties wfprinterprops, IValidatorResult<IWorkflowElement> valRes)
        {
            if (wfprinterprops.BackgroundChannels != null &&
                wfprinterprops.BackgroundChannels.BackgroundMode == BackgroundModeType.PrintUndercoatWithNonWhite &&
                wfprinterprops.RelatedColorProcess.ProofType == (int)QUARORIO.CPTypes.Types.OneBitProofType.None)
            {
                string errorDescription = string.Format(Resources.ErrMsg_UndercoatModeNonWhiteNotAllowed);
                QUARORIO.CacheStructure.Controllers.UndercoatError<IWorkflowElement> error = new QUARORIO.CacheStructure.Controllers.UndercoatError<IWorkflowElement>(valRes.relatedItem) { GroupID = valRes.relatedGroup, Rank = MsgRank.high, Description = errorDescription };
                valRes.errors.Add(error);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Applies only to the two undercoat modes and only when a channel list exists.
        /// PrinterUtil.AreChannelsSupported decides, for the printer type and the workflow's
        /// calibration set, whether the inks can serve those channels; if they cannot, one error is
        /// added.
        /// </summary>
        private IQuarorioResult ValidateInkAndBackgroundChannelsContext(Guid printerInstanceID, IWFPrinterProperties wfprinterprops, IValidatorResult<IWorkflowElement> valRes)
        {
            if (wfprinterprops.BackgroundChannels != null && (wfprinterprops.BackgroundChannels.BackgroundMode == BackgroundModeType.PrintUndercoatWithWhiteOnly || wfprinterprops.BackgroundChannels.BackgroundMode == BackgroundModeType.PrintUndercoatWithNonWhite) && wfprinterprops.BackgroundChannels.Channels != null)
            {
                if(!wfprinterprops.InUse)
                {
                    return QuarorioResultFactory.GetSuccess();
                }
                //Validate that the color inks supports the backgroung channel mode
                if (!PrinterUtil.AreChannelsSupported(_printerTypePool, _printerPool.GetPrinterTypeID(printerInstanceID), wfprinterprops.CalibrationSet, wfprinterprops.BackgroundChannels.Channels))
                {
                    string errorDescription = string.Format(Resources.WrongUnderCoatModeForPrinterChoosenInkset);

                    QUARORIO.CacheStructure.Controllers.UndercoatError<IWorkflowElement> error = new QUARORIO.CacheStructure.Controllers.UndercoatError<IWorkflowElement>(valRes.relatedItem) { GroupID = valRes.relatedGroup, Rank = MsgRank.high, Description = errorDescription };
                    valRes.errors.Add(error);
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
