/*
 * Warns when the hotfolder linked to a workflow deletes input files sooner than the workflow waits
 * for its input separations. Validate gets the workflow's hotfolder ID from the database, resolves
 * that ID through the hotfolder pool, and compares the cleanup delete time with the separation
 * timeout. The error class supplies the group, priority and default text, and Validate lowers the
 * rank to Warning.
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
    #region WorkflowSeparationError Class

    /// <summary>
    /// The default is an Error in the separation group with priority 10; the one case Validate
    /// reports changes the rank to Warning.
    /// </summary>
    [Serializable]
    class WorkflowSeparationError<T> : ErrorBase<T> where T : QUARORIO.Caching.Interfaces.IElement
    {
        public WorkflowSeparationError(T item)
            : base(item)
        {
            _id = Guid.Empty;
            _groupID = UpdateGroup.WorkflowSeparation;
            _msgRank = MsgRank.Error;
            _description = Resources.InvalidWfSeparationSettings;
            _priority = 10;
            _item = item;
        }
    }

    #endregion

    [ComVisible(false)]
    class WorkflowSeparationValidator : IValidator<IWorkflowElement>
    {
        #region Members

        ICPSystem _cpSystem;

        #endregion

        #region Constructors

        /// <summary>
        /// A null system is traced but kept, so Validate later throws when it first uses the system
        /// and returns that exception as an error result.
        /// </summary>
        internal WorkflowSeparationValidator(ICPSystem cpSystem)
        {
            if (cpSystem == null)
                Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "WorkflowSeparationValidator", "Variable cpSystem is null."));
            _cpSystem = cpSystem;
        }

        #endregion

        #region IValidator Implementation

        public Validatorgroup Group
        {
            get { return Validatorgroup.Workflow; }
        }

        public IQuarorioResult Validate(IWorkflowElement wfElement, ref IList<IValidatorResult<IWorkflowElement>> valResults)
        {
            try
            {
                // An element that is not a workflow returns an error result, and nothing is added
                // to valResults.
                if (wfElement == null || !(wfElement is IWorkflow) || valResults == null)
                    return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());

                IQuarorioResult result = QuarorioResultFactory.GetSuccess();

                // Added before the lookups, so if a lookup throws, the list keeps an empty entry
                // while the catch returns the error.
                IValidatorResult<IWorkflowElement> valRes = new ValidationResult<IWorkflowElement>(wfElement, UpdateGroup.WorkflowSeparation);
                valResults.Add(valRes);

                IWorkflow thisWF = wfElement as IWorkflow;
                Guid htFolder = Guid.Empty;
                _cpSystem.SystemDB.DBGUI.GetHotfolderForWorkflow(thisWF.ID, out htFolder);
                IHotfolder linkedHotfolder = this._cpSystem.SystemPools.HotfolderPool.GetHotfolder(htFolder);
                // Example: with DeleteFile true, a DeleteFileTime of 5 and a SeparationTimeout of
                // 10, the check warns; equal values, DeleteFile false or an unresolved hotfolder
                // give no message.
                if (linkedHotfolder != null && linkedHotfolder.CleanupSettings.DeleteFile && linkedHotfolder.CleanupSettings.DeleteFileTime < thisWF.InputSeparation.SeparationTimeout)
                {
                    WorkflowSeparationError<IWorkflowElement> wrnMsg = new WorkflowSeparationError<IWorkflowElement>(thisWF);
                    wrnMsg.Rank = MsgRank.Warning;
                    wrnMsg.Description = Resources.WrnMsg_DeleteFileTimeSeparationCountWaitingTimeConflict;
                    valRes.errors.Add(wrnMsg);
                }

                return result;
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
        }

        #endregion
    }
}
