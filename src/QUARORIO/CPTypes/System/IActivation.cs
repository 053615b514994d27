/*
 * Activation calls that each return an IQuarorioResult: passive activation by ID, and TryActivate
 * overloads that start from a status, one ID, a list of IDs with a progress handler, or an entity.
 */
using QUARORIO.CPTypes.Activation;
using QUARORIO.CPTypes.QuarorioResult;
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.System
{
    public interface IActivation
    {
        IQuarorioResult ActivatePassive(Guid id);

        IQuarorioResult TryActivate(ActivationStatus fromState);

        IQuarorioResult TryActivate(Guid id);

        IQuarorioResult TryActivate(List<Guid> ids, EventHandler<ActivationProgressChangedEventArgs> eventHandler);

        IQuarorioResult TryActivate(IEntity entity);

        void CheckActivation();

        /// <summary>
        /// Sets a status directly for the listed IDs and returns nothing, unlike the TryActivate
        /// calls.
        /// </summary>
        void SetActivationState(List<Guid> ids, ActivationStatus status);
    }
}
