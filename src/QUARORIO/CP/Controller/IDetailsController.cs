/*
 * Declares bulk operations on IDetail items: activation changes, reference lookup, and removal
 * either by objects or by Guids.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.ConsistencyCheck;
using QUARORIO.CPTypes.EntityChange;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.CP.Controller
{
    public interface IDetailsController
    {
        bool UpdateActivation(List<IDetail> details, CPTypes.ActivationStatus activationStatus);
        List<EntityReferenceList> GetReferences(ref List<IDetail> details);
        bool Remove(List<IDetail> details);
        /// <summary>
        /// A Guid list carries no type, so T, constrained to IDetail, names the kind of detail to
        /// remove.
        /// </summary>
        bool Remove<T>(List<Guid> details) where T : IDetail;
        event EventHandler<ProgressChangedEventArgs> ProgressChanged;
    }
}
