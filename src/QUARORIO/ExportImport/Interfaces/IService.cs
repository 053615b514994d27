/*
 * Lifecycle contract: start, hold and terminate each return a bool, while State changes and errors
 * are raised as events.
 */
using System;
using QUARORIO.ExportImport.EventArguments;

namespace QUARORIO.ExportImport.Interfaces
{
    public interface IService
    {
        ServiceState State { get; }

        bool StartService();
        bool HoldService();
        bool TerminateService();

        event EventHandler<ErrorOccurredEventArgs> ErrorOccurred;
        event EventHandler<StateChangedEventArgs> StateChanged;
    }
}
