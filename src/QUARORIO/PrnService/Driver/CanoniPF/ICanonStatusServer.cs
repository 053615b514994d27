/*
 * Defines the contract for a Canon printer status connection. It has properties for the ink set,
 * the printer state and a top common status code, and three groups of calls: connection and
 * status, maintenance, and information. Every call except GetSpectroServer takes an
 * ExecutionContextDual. The interface extends IDisposable, so whoever holds an implementation
 * disposes it when done.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
    // ========================================================================
    // INTEROFACE ICanonStatusServer
    // ========================================================================

    public interface ICanonStatusServer : IDisposable
    {
        // properties
        IDictionary<int, int> InkSet { get; }
        CanonPrinterState State { get; }
        int TopCommonStatusCode { get; }

        // connection and status
        [return: MarshalAs(UnmanagedType.U1)]
        bool EstablishStatusRequestConnection(string ipAddress, ExecutionContextDual ctx);
        [return: MarshalAs(UnmanagedType.U1)]
        bool ReadInkStatus(ExecutionContextDual ctx);
        void ReadPrinterState(ExecutionContextDual ctx);
        /// <summary>
        /// Jobs are addressed by GUID, both here and in GetJobStatus.
        /// </summary>
        void CancelJob(Guid guidJob, ExecutionContextDual ctx);

        // maintenance
        [return: MarshalAs(UnmanagedType.U1)]
        bool HeadClean(ExecutionContextDual ctx);
        [return: MarshalAs(UnmanagedType.U1)]
        bool NozzleCheck(ExecutionContextDual ctx);
        [return: MarshalAs(UnmanagedType.U1)]
        bool HeadAlignStandard(ExecutionContextDual ctx);
        [return: MarshalAs(UnmanagedType.U1)]
        bool HeadAlignAdvanced(ExecutionContextDual ctx);
        [return: MarshalAs(UnmanagedType.U1)]
        bool HeadAlignExpansion(ExecutionContextDual ctx);
        [return: MarshalAs(UnmanagedType.U1)]
        bool HeadAlignSimple(ExecutionContextDual ctx);
        [return: MarshalAs(UnmanagedType.U1)]
        bool HeadAlignStandardX400(ExecutionContextDual ctx);
        [return: MarshalAs(UnmanagedType.U1)]
        bool HeadAlignInitial(ExecutionContextDual ctx);
        [return: MarshalAs(UnmanagedType.U1)]
        bool MediaFeedAmountAdjustment(ExecutionContextDual ctx);
        [return: MarshalAs(UnmanagedType.U1)]
        bool Calibration(ExecutionContextDual ctx);

        // information
        [return: MarshalAs(UnmanagedType.U1)]
        bool GetInfo(ref string printerModel, ref string serialNo, ref string version, ref string libVersion, ExecutionContextDual ctx);
        [return: MarshalAs(UnmanagedType.U1)]
        bool GetLoadedMediaInfo(ref List<CanonTrayInfo> trayInfoList, ExecutionContextDual ctx);
        ICanonJobStatus GetJobStatus(Guid guidJob, ExecutionContextDual ctx);
        ICanonSpectroServer GetSpectroServer();
    }
}
