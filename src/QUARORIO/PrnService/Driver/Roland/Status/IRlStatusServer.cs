/*
 * Roland status server contract with the same members as the Mutoh one, plus rotary unit state and
 * table height.
 */
using System;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Roland.Status
{
    public interface IRlStatusServer : IDisposable
    {
        RlStatusInkStatus InkStatus { get; }
        bool Success { get; }
        int OperatingState { get; }
        int PrintAreaWidth { get; }
        int RemainingMedia { get; }
        void EstablishStatusRequestConnection(string address, ExecutionContextDual ctx);
        void ReadStatus();
        void SetInkMappings(int[] nozzleCartrigeMap);
        QUARORIO.PrnShared.Roland.RotaryUnitState RotaryUnit { get; }
        int TableHeight { get; }
    }

    /// <summary>
    /// The values here are implicit: Empty is 0, HasInk is 1 and NotPresent is 2.
    /// </summary>
    public enum RlCartridgeStateEnum
    {
        Empty,
        HasInk,
        NotPresent
    }
}
