using System;
using System.Threading;
using System.Timers;
using QUARORIO.BasicTools;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Api
{
  /// <summary>
  /// The interface for device. There are two level of devices.
  /// One level below is connected hardware device which can print job (stream device).
  /// The representation of such hardware can be USB device or network device.
  /// The other level is fake virtual device which can hardly print files. All it can do is format an output.
  /// The layers of API for the clients of this assembly is only one - invoke an action ICpAction and care no details.
  /// </summary>
  public interface IHwPrintJob : IHwJob
  {
    /// <summary>
    /// true if the local port connected to the printer should be realeased after this job ends.
    /// </summary>
    bool ReleaseChannelInEndJob { get; set; }

    /// <summary>
    /// true if the cutting flag should be suppressed. For layer in multilayer job
    /// </summary>
    bool SupressCut { get; set; }

    /// <summary>
    /// Sadly, sometimes it was neccessary to serve an RasterDataSink from IDualStream implementation.
    /// Since the current implementation of CVEX controls can handle only IStream-based RequestData
    /// for PDF files.
    /// </summary>
    RasterDataSinkContainer GetRasterDataSinkContainer();


    /// <summary>
    /// Copies the hardware settings of the device into the job before it starts.
    /// </summary>
    void UpdateHwSettingsInJob(IcpPrintJob job);

    /// <summary>
    /// Start the print job on the device. (write job header)
    /// </summary>
    void StartJob(IcpPrintJob job);

    /// <summary>
    /// Start the page in the Job (write page header)
    /// </summary>
    void StartPage(IcpPage page, IImageInfo imageInfo);

    /// <summary>
    /// End the page in the Job (write page data header)
    /// </summary>
    void EndPage();

    /// <summary>
    /// Closes the job started by StartJob; every StartPage must be matched by EndPage before this.
    /// </summary>
    void EndJob();

    /// <summary>
    /// Aborts a running job; IsJobStarted and IsPageStarted report where the sequence stands.
    /// </summary>
    void CancelJob();

    bool IsJobStarted();

    bool IsPageStarted();

    /// <summary>
    /// Reports stream phases separately from the job phases reported through ProgressOfJob.
    /// </summary>
    IProgress<IDualStream.ProgressPhases> ProgressOfStream { get; }

    IProgress<HwPrintJobProgressPhases> ProgressOfJob { get; }


    /// <summary>
    /// Signalled wait handles that let a caller block while the job is held at its start or its
    /// end; ResumeExecution releases the hold.
    /// </summary>
    WaitHandle HeldOnStart { get; }

    WaitHandle HeldOnEnd { get; }

    /// <summary>
    /// At some circumstances the print job should be held until some favorable condition is met.
    /// This function resumes the printing until another call of hold.
    /// </summary>
    void ResumeExecution();

  }
}
