/*
 * Mutoh status server contract together with a cartridge state enum. The server connects by
 * address only, reads status, and accepts a nozzle-to-cartridge mapping.
 */
using System;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Mutoh.Status
{
    public interface IMutohStatusServer : IDisposable
    {
        MutohStatusInkStatus InkStatus { get; }
        bool Success { get; }
        int OperatingState { get; }
        int PrintAreaWidth { get; }
        int RemainingMedia { get; }
        void EstablishStatusRequestConnection(string address, ExecutionContextDual ctx);
        void ReadStatus();
        void SetInkMappings(int[] nozzleCartrigeMap);
    }

    /// <summary>
    /// The values here are implicit, unlike the Mimaki enum: Empty is 0, HasInk is 1 and NotPresent
    /// is 2.
    /// </summary>
    public enum MutohCartridgeStateEnum
    {
        Empty,
        HasInk,
        NotPresent
    }
}
