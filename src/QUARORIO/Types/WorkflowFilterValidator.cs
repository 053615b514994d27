/*
 * Checks a workflow's filter settings, or those of a filter template whose proxy parent is a
 * workflow element, and appends one validation result of localized messages to the caller's list.
 * Validate first works out the template and the element that messages attach to. It then checks
 * the file-format list, stops there when there is no template, and goes on to the color-space,
 * color-depth and ICC-profile lists. The two static GUID classes hold the file-format IDs that
 * trigger pattern messages. The error class gives every message its defaults, and Validate then
 * overrides the rank and text for each case.
 */
using System;
using System.Collections.Generic;

using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.QuarorioResult;
using System.Runtime.InteropServices;
using System.Diagnostics;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.Types
{
    #region WorkflowFilterError Class

    /// <summary>
    /// Every message starts as an Error in the workflow-elements group with priority 1 and the
    /// generic invalid-filter text; Validate replaces rank and description where a case needs it.
    /// </summary>
    [Serializable]
    class WorkflowFilterError<T> : ErrorBase<T> where T : QUARORIO.Caching.Interfaces.IElement
    {
        public WorkflowFilterError(T item)
            : base(item)
        {
            _id = Guid.Empty;
            _groupID = UpdateGroup.WorkflowElements;
            _msgRank = MsgRank.Error;
            _description = Resources.InvalidWfFilterSettings;
            _priority = 1;
            _item = item;
        }
    }

    #endregion

    [ComVisible(false)]
    class WorkflowFilterValidator : IValidator<IWorkflowElement>
    {
        #region Members

        ICPSystem _cpSystem;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves _cpSystem null, so validators built this way skip the hotfolder lookup behind the
        /// one-bit color-depth message.
        /// </summary>
        internal WorkflowFilterValidator()
        { }
        public WorkflowFilterValidator(ICPSystem cpSystem)
        {
            // A null system is only traced, not rejected; the one-bit depth check then shows no
            // message.
            if (cpSystem == null)
                Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "WorkflowBackgroundChannelValidator", "Variable cpSystem is null."));
            _cpSystem = cpSystem;
        }

        #endregion

        #region IValidator Implementation

        public Validatorgroup Group
        {
            get { return Validatorgroup.Workflow; }
        }

        /// <summary>
        /// Returns success whenever both arguments are present; findings go only into the single
        /// ValidationResult this call adds to valResults. A null element or list returns an error
        /// result and adds nothing.
        /// </summary>
        public IQuarorioResult Validate(IWorkflowElement wfElement, ref IList<IValidatorResult<IWorkflowElement>> valResults)
        {
            if (wfElement == null || valResults == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            IWorkflowElement newParent = null;
            IFilterTemplate filterTemplate = null;

            if (wfElement is IFilterTemplate)
            {
                filterTemplate = wfElement as IFilterTemplate;
                // The parent comes from the proxy layer; if it is not a workflow element,
                // newParent stays null and the result and its messages carry a null item.
                object parent = QUARORIO.CP.Proxy.ProxyUtil.ExtractParent(filterTemplate);
                if (parent is IWorkflowElement)
                    newParent = parent as IWorkflowElement;
            }
            // Runs after the template branch, so an element that is both a template and a workflow
            // is treated as a workflow and becomes the message target itself.
            if (wfElement is IWorkflow)
            {
                newParent = wfElement;
                filterTemplate = (wfElement as IWorkflow).Filter;
            }

            // Added before any check, so the list gains an entry even when no message follows; an
            // element of neither kind gets an entry with a null item and only the no-file-type
            // Error.
            IValidatorResult<IWorkflowElement> valRes = new ValidationResult<IWorkflowElement>(newParent, UpdateGroup.WorkflowElements);
            valResults.Add(valRes);
            // Used only by the ICC-profile check, which overwrites its default text.
            WorkflowFilterError<IWorkflowElement> wfFilterError = new WorkflowFilterError<IWorkflowElement>(newParent);

            if (filterTemplate == null)
                Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "Validate", "Variable filter is null."));

            //  FileFormatFilterCollection
            bool noFileFormatFilter = false;
            bool onebitFileFound = false;
            bool tifitctlwFround = false;
            // A null template or null list counts the same as an empty list. Example: a list
            // holding Tiff_IT and BarcoLen sets both flags and yields two Info messages, while an
            // empty list yields only the no-file-type Error.
            if (filterTemplate != null && filterTemplate.FileFormatFilterCollection != null)
            {
                if (filterTemplate.FileFormatFilterCollection.Count == 0)
                    noFileFormatFilter = true;
                else
                {
                    // Each loop stops at its first match, so each kind gives at most one message
                    // however many matching IDs are listed.
                    foreach (Guid item in filterTemplate.FileFormatFilterCollection)
                    {
                        if (item == ImageTypesRequiredPatterns.BarcoLen || item == NativeTypesRequiredPatterns.RipServer_sep)
                        {
                            onebitFileFound = true;
                            break;
                        }
                    }
                    foreach (Guid item in filterTemplate.FileFormatFilterCollection)
                    {
                        if (
                            item == ImageTypesRequiredPatterns.Scitex_CT_LW
                            || item == ImageTypesRequiredPatterns.ScitexCT
                            || item == ImageTypesRequiredPatterns.Tiff_IT)
                        {
                            tifitctlwFround = true;
                            break;
                        }
                    }
                }
            }
            else
                noFileFormatFilter = true;

            if (noFileFormatFilter)
            {
                WorkflowFilterError<IWorkflowElement> wfFilterWarning = new WorkflowFilterError<IWorkflowElement>(newParent);
                wfFilterWarning.Rank = MsgRank.Error;
                wfFilterWarning.GroupID = UpdateGroup.WorkflowElements;
                wfFilterWarning.Description = Resources.ErrMsg_NoFileTypeFilter;
                valRes.errors.Add(wfFilterWarning);
            }
            // The color-depth check below can add this same one-bit text again, so one result may
            // hold it twice.
            if (onebitFileFound)
            {
                WorkflowFilterError<IWorkflowElement> wfFilterError1 = new WorkflowFilterError<IWorkflowElement>(newParent)
                {
                    Rank = MsgRank.Info,
                    GroupID = UpdateGroup.WorkflowElements,
                    Description = Resources.WorkflowFilterOneBitPatternRequired
                };
                valRes.errors.Add(wfFilterError1);
            }
            if (tifitctlwFround)
            {
                WorkflowFilterError<IWorkflowElement> wfFilterError1 = new WorkflowFilterError<IWorkflowElement>(newParent)
                {
                    Rank = MsgRank.Info,
                    GroupID = UpdateGroup.WorkflowElements,
                    Description = Resources.WorkflowFilterTiffItCtlwPatternRequired
                };
                valRes.errors.Add(wfFilterError1);
            }

            // Without a template, only the file-format Error above is reported, because every
            // check that follows reads the template.
            if (filterTemplate == null)
                return result;

            //  ColorSpaceFilterCollection
            if (filterTemplate.ColorSpaceFilterCollection == null || filterTemplate.ColorSpaceFilterCollection.Count == 0)
            {
                WorkflowFilterError<IWorkflowElement> wfFilterWarning = new WorkflowFilterError<IWorkflowElement>(newParent);
                wfFilterWarning.Rank = MsgRank.Error;
                wfFilterWarning.GroupID = UpdateGroup.WorkflowElements;
                wfFilterWarning.Description = Resources.ErrMsg_NoColorSpaceFilter;
                valRes.errors.Add(wfFilterWarning);
            }

            //  ColorDepthFilterCollection
            if (filterTemplate.ColorDepthFilterCollection == null || filterTemplate.ColorDepthFilterCollection.Count == 0)
            {
                WorkflowFilterError<IWorkflowElement> wfFilterWarning = new WorkflowFilterError<IWorkflowElement>(newParent);
                wfFilterWarning.Rank = MsgRank.Error;
                wfFilterWarning.GroupID = UpdateGroup.WorkflowElements;
                wfFilterWarning.Description = Resources.ErrMsg_NoColorDepthFilter;
                valRes.errors.Add(wfFilterWarning);
            }
            else
            {
                // The message only shows for a workflow whose hotfolder is found and Normal; a
                // template whose parent is not a workflow, a missing hotfolder or a validator
                // without a system shows none.
                if (filterTemplate.ColorDepthFilterCollection.Contains(WorkflowColorDepth.ConvertFileToOneBit))
                {
                    // The null-conditional makes an unresolved hotfolder ID compare unequal to
                    // Regular instead of throwing.
                    if (newParent is IWorkflow && _cpSystem != null && _cpSystem.SystemPools.HotfolderPool.GetHotfolder(((IWorkflow)newParent).Hotfolder)?.HotfolderType == HotfolderType.Regular)
                    {
                        WorkflowFilterError<IWorkflowElement> wfFilterError1 = new WorkflowFilterError<IWorkflowElement>(newParent)
                        {
                            Rank = MsgRank.Info,
                            GroupID = UpdateGroup.WorkflowElements,
                            Description = Resources.WorkflowFilterOneBitPatternRequired
                        };
                        valRes.errors.Add(wfFilterError1);
                    }
                }
            }

            //  ICCProfileCollection
            if (filterTemplate.ICCProfileCollection != null)
                foreach (IICCProfileFilter iccProfileFilter in filterTemplate.ICCProfileCollection)
                    if (iccProfileFilter.CheckSum == 0)
                    {
                        wfFilterError.Description = Resources.WfCheckSumMissing;
                        valRes.errors.Add(wfFilterError);
                        return result;
                    }

            return result;
        }

        #endregion
    }

    /// <summary>
    /// Validate compares the template's file-format IDs against these values with Guid equality;
    /// BarcoLen leads to the one-bit message, and the other three lead to the Tiff_IT/CT/LW
    /// message.
    /// </summary>
    static class ImageTypesRequiredPatterns
    {
        #region Public Static

        public static Guid ScitexCT = new Guid("cb962f24-8f99-4845-aa91-2c975ee8f92b");
        public static Guid Tiff_IT = new Guid("769ea85e-fbd4-49f4-931a-47a670253927");
        public static Guid BarcoLen = new Guid("5c180e6a-68b7-4cd3-8555-a1abce885b1f");
        public static Guid Scitex_CT_LW = new Guid("3921fd52-6919-446b-bf7a-bb1c31d1cbb4");

        #endregion
    }

    /// <summary>
    /// RipServer_sep triggers the same one-bit pattern message as BarcoLen.
    /// </summary>
    static class NativeTypesRequiredPatterns
    {
        #region Public Static

        public static Guid RipServer_sep = new Guid("7371dd93-257c-4611-8cdd-e0b2e8e769e7");
        #endregion
    }
}
