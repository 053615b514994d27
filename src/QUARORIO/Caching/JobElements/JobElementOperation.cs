using System;
using System.Collections.Generic;
using QUARORIO.CP.Validation;

namespace QUARORIO.Caching.JobElements
{
    /// <summary>
    /// Holds one pending operation of a job element: SetOperation stores the delegate, its
    /// progress callback, the additional update groups and the arguments; DoOperation runs it once
    /// and hands the stored update groups to the caller.
    /// </summary>
    [Serializable]
    public class JobElementOperation : IJobElementOperation
    {
        private JobElementOperationDelegate _method;
        private SetInfoDelegate _info;
        private List<UpdateGroup> _additionalOperationGroups;
        private object[] _args;

        public void SetOperation(JobElementOperationDelegate method, SetInfoDelegate info, List<UpdateGroup> additionalOperationGroups, params object[] args)
        {
            _method = method;
            _info = info;
            _additionalOperationGroups = additionalOperationGroups;
            _args = args;
        }

        /// <summary>
        /// Runs the stored operation, if any, and clears it so it runs only once. A null method
        /// falls back to the progress callback given to SetOperation.
        /// </summary>
        public void DoOperation(SetInfoDelegate method, ref List<UpdateGroup> additionalOperationGroups)
        {
            JobElementOperationDelegate operation = _method;
            SetInfoDelegate info = method ?? _info;
            object[] args = _args;
            List<UpdateGroup> groups = _additionalOperationGroups;

            _method = null;
            _info = null;
            _args = null;
            _additionalOperationGroups = null;

            if (groups != null)
            {
                if (additionalOperationGroups == null)
                {
                    additionalOperationGroups = new List<UpdateGroup>();
                }
                additionalOperationGroups.AddRange(groups);
            }

            if (operation != null)
            {
                operation(info, args ?? new object[0]);
            }
        }
    }
}
