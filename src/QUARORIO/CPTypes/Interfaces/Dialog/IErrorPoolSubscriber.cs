/*
 * Subscribes an error observer to an error list, runs validation, and exposes a state description
 * per Guid.
 */
using QUARORIO.UIErrorUpdater;
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Interfaces.Dialog
{
    public interface IErrorPoolSubscriber
    {
        bool Subscribe(IErrorObserver errorObserver, IErrorList errorList);
        void Validate();
        Dictionary<Guid, IStateInfoDescription> StateInfo { get; }
    }
}
