/*
 * Defines job element operations as delegates: SetOperation takes an operation delegate, a
 * progress callback, extra update groups and arguments under the JobElementOperation validation
 * use case, while DoOperation takes a progress callback and the update group list by ref.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;

namespace QUARORIO.Caching.JobElements
{
    [Serializable]
    [Guid("76BB3123-3357-47a8-8AD2-F120A4E9CEC1")]
    public delegate void SetInfoDelegate(double progress, string info, ref bool cancel);

    [Serializable]
    [Guid("73A27920-E760-4cc7-B76C-351C075F290E")]
    public delegate void JobElementOperationDelegate(SetInfoDelegate method, params object[] args);
    public interface IJobElementOperation
    {
        [ValidationUseCase(UseCase = UpdateUseCase.JobElementOperation)]
        void SetOperation(JobElementOperationDelegate method, SetInfoDelegate info, List<UpdateGroup> additionalOperationGroups, params object[] args);
        void DoOperation(SetInfoDelegate method, ref List<UpdateGroup> additionalOperationGroups);
    }   
}
