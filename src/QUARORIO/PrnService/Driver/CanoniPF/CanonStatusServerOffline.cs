/*
 * Stands in for a printer status server when the printer is offline, answering every call with
 * fixed values and performing no printer work. State always reports Offline, the ink and media
 * reads return false, and the maintenance and info calls return true. Two static objects, an
 * offline job status and an offline spectro server, are created once and shared by every instance.
 */
using QUARORIO.PrnShared.Api;
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
namespace QUARORIO.PrnService.Driver.CanoniPF;

public class CanonStatusServerOffline : ICanonStatusServer
{
    
    // Fields
    private static ICanonSpectroServer s_spectroServer = new CanonSpectroOffline();
    /// <summary>
    /// Because both fields are static, every instance returns the same two objects, whatever job id
    /// a caller passes.
    /// </summary>
    private static ICanonJobStatus s_jobStatus = new CanonJobStatusOffline();

    // Methods
    public CanonStatusServerOffline()
    {
    }

    // Properties
    public virtual System.Collections.Generic.IDictionary<int, int> InkSet =>
        new Dictionary < int, int>();

    /// <summary>
    /// A caller sees Offline every time, since no ReadPrinterState call here changes it.
    /// </summary>
    public virtual QUARORIO.PrnService.Driver.CanoniPF.CanonPrinterState State =>
        CanonPrinterState.Offline;

    public virtual int TopCommonStatusCode => 0;

    // Methods
    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public virtual bool EstablishStatusRequestConnection(string ipAddress, ExecutionContextDual ctx) =>
        true;

    /// <summary>
    /// Returns false, so callers get no ink readings; InkSet also builds a new empty dictionary on
    /// each read.
    /// </summary>
    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public virtual bool ReadInkStatus(ExecutionContextDual ctx) =>
        false;

    public virtual void ReadPrinterState(ExecutionContextDual ctx)
    {
    }

    public virtual void ProcessCopleteJobInfoState(ExecutionContextDual ctx)
    {
    }

    public virtual void CancelJob(Guid guidJob, ExecutionContextDual ctx)
    {
    }

    /// <summary>
    /// This and the other head, feed and calibration commands below return true without contacting
    /// a printer, so callers treat them as successful.
    /// </summary>
    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public virtual bool HeadClean(ExecutionContextDual ctx) =>
        true;

    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public virtual bool NozzleCheck(ExecutionContextDual ctx) =>
        true;

    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public virtual bool HeadAlignStandard(ExecutionContextDual ctx) =>
        true;

    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public virtual bool HeadAlignAdvanced(ExecutionContextDual ctx) =>
        true;

    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public virtual bool HeadAlignExpansion(ExecutionContextDual ctx) =>
        true;

    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public virtual bool HeadAlignSimple(ExecutionContextDual ctx) =>
        true;

    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public virtual bool HeadAlignStandardX400(ExecutionContextDual ctx) =>
        true;

    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public virtual bool HeadAlignInitial(ExecutionContextDual ctx) =>
        true;

    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public virtual bool MediaFeedAmountAdjustment(ExecutionContextDual ctx) =>
        true;

    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public virtual bool Calibration(ExecutionContextDual ctx) =>
        true;

    /// <summary>
    /// Returns true but never assigns the ref arguments, so each string keeps the value the caller
    /// passed in.
    /// </summary>
    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public virtual bool GetInfo(
        ref string printerModel,
        ref string serialNo,
        ref string version,
        ref string libVersion,
        ExecutionContextDual ctx) =>
        true;

    /// <summary>
    /// Returns false and leaves trayInfoList exactly as the caller passed it, including a null
    /// list.
    /// </summary>
    [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public virtual bool GetLoadedMediaInfo(
        ref List<CanonTrayInfo> trayInfoList,
        ExecutionContextDual ctx) =>
        false;

    public virtual void UpdateJobStatusInformation(ICanonJobStatus info, ExecutionContextDual ctx)
    {
    }

    /// <summary>
    /// Both guidJob and ctx are ignored, and the shared s_jobStatus is returned.
    /// </summary>
    public virtual ICanonJobStatus GetJobStatus(Guid guidJob, ExecutionContextDual ctx) =>
        s_jobStatus;

    public virtual ICanonSpectroServer GetSpectroServer() =>
        s_spectroServer;

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool fDisposing)
    {
    }

    /// <summary>
    /// Calls the protected overload, which holds nothing to release, then suppresses finalization,
    /// so calling this more than once does no harm.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Reports a job that is never finished, errored, paused or canceled, and UpdateInformation
    /// changes nothing. A caller waiting for Finished or Canceled to turn true never sees either
    /// change.
    /// </summary>
    protected class CanonJobStatusOffline : ICanonJobStatus
    {
        // Methods
        public CanonJobStatusOffline()
        {
        }

        public virtual void UpdateInformation(ExecutionContextDual ctx)
        {
        }

        // Properties
        public virtual bool Finished =>
            false;

        public virtual bool HasError =>
            false;

        public virtual bool IsPaused =>
            false;

        public virtual bool Canceled =>
            false;
    }
}
