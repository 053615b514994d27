/*
 * Drives the visual validation print of a fixed evaluation chart. The constructor loads the chart
 * image for display. Print either fakes progress events or submits the chart PDF as a calibration
 * wizard job, then locks the job's session and frame resources and hands the job to a PrintHelper
 * for monitoring. When the helper reports a result, that session's lock is released and OnPrinted
 * is raised. A mutex guards the list of locked session IDs that Print, the result handler and
 * Dispose share; Dispose unlocks any sessions still listed, detaches from the helper and passes
 * the profile to ProfileUtil.DeleteTemporary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTools;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Workflow;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.System;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Devices;
using QUARORIO.Tools;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Shared.Measurement.Events;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes;

namespace QUARORIO.MeasureStep
{
  [Log("CaliCreationWizard")]
  class VisualValidationStep : TraceBase<VisualValidationStep>, IVisualValidationStep, IDisposable
  {
    #region fields
    private ICPSystem _cpSystem;
    private Guid _printerID;
    private CaliContainer _caliContainer;
    private PrintHelper _printHelper;
    private Bitmap _image;
    private IProfile _profile;
    protected bool _disposed;
    /// <summary>
    /// Session IDs whose resources are currently locked; they are added, removed and iterated only
    /// while _resLockListMutex is held.
    /// </summary>
    private List<Guid> _printResourceLockSessionIDList = new List<Guid>();
    private Mutex _resLockListMutex = new Mutex(false);
    private EventHandler<MeasureStepPrintedEventArgs> m_Printed;
    private EventHandler<MeasureStepPrintingEventArgs> m_Printing;
    private IList<Guid> _lastFrameIDCollection = new List<Guid>();
    #endregion

    #region construction
    internal VisualValidationStep(IProfile profile, ICPSystem cpSystem, Guid printerID, CaliContainer caliContainer)
    {
      _profile = profile;
      _cpSystem = cpSystem;
      _printerID = printerID;
      _caliContainer = caliContainer;
      
      // Subscribing here routes every job result through the unlock logic before OnPrinted reaches
      // subscribers.
      _printHelper = new PrintHelper(_cpSystem);
      _printHelper.PrintResultEventHandler += _printHelper_PrintResultEventHandler;

      var commonAppData = SoftwareSuiteEnvironment.GetAppDataPathForSuite();
      // The Bitmap is read from disk at construction, so a missing chart file makes the
      // constructor throw.
      _image = new Bitmap(Path.Combine(commonAppData, "Testcharts\\QUARORIO_CCW_VisualEvaluationChart_V1.tif"));
    }
    #endregion

    #region properties
    public Bitmap Image
    {
      get
      {
        return _image;
      }
    }
    #endregion

    #region methods
    #region IVisualValidationStep Members
    void IVisualValidationStep.CancelPrint()
    {
      _printHelper.CancelPrint();
    }

    void IVisualValidationStep.Print(bool simulatePrinting)
    {
      // A 0 percent progress event is raised first in both modes.
      EventsHelper.Fire(m_Printing, this, new MeasureStepPrintingEventArgs(null, 0));

      // Simulation blocks the caller for about 1.5 seconds, reporting 50 and 100 percent, then
      // raises OnPrinted synchronously without locking anything.
      if (simulatePrinting)
      {
        System.Threading.Thread.Sleep(500);
        EventsHelper.Fire(m_Printing, this, new MeasureStepPrintingEventArgs(null, 50));
        System.Threading.Thread.Sleep(500);
        EventsHelper.Fire(m_Printing, this, new MeasureStepPrintingEventArgs(null, 100));
        System.Threading.Thread.Sleep(500);

        EventsHelper.Fire(m_Printed, this, new MeasureStepPrintedEventArgs(null, false, true, "Dummy Message", Guid.Empty));
      }
      else
      {
        IList<Guid> frameIDCollection = new List<Guid>();
        Guid sessionID = Guid.Empty;

        ICaliWizardJobCreator caliWizardJobCreator = _cpSystem.JobManager.CreateCaliWizardJobCreator();
        var commonAppData = SoftwareSuiteEnvironment.GetAppDataPathForSuite();
        IList<string> fileList = new List<string>();
        fileList.Add(Path.Combine(commonAppData, "Testcharts\\QUARORIO_CCW_VisualEvaluationChart_V1.pdf"));
        QUARORIO.CP.Printer.PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(_printerID);

        // The job is built from the chart PDF and the profile's file name, and it returns the
        // session ID and the job's frame IDs through out parameters.
        IQuarorioResult quarorioResult = caliWizardJobCreator.NewCaliWizardJob
          (fileList,
          _profile.FileName,
          null,
          printer,
          Guid.Empty,
          _caliContainer,
          StandardProofControlFilter.NotDefined,
            // settings of printed pdf for all color server checks switched off
          out frameIDCollection,
          out sessionID);

        if (quarorioResult.Succeeded)
        {
          // Waits up to 60 seconds for the list mutex; if it cannot be taken, OnPrinted reports an
          // internal error and nothing is locked or monitored.
          if (AccessResLockList())
          {
            _printResourceLockSessionIDList.Add(sessionID);

            // The lock covers the session ID followed by every frame ID; for example, two frames
            // give a list of three IDs.
            IList<Guid> fileIDList = new List<Guid>(frameIDCollection.Count + 1);
            fileIDList.Add(sessionID);

            foreach (Guid frameID in frameIDCollection)
            {
              fileIDList.Add(frameID);
              //Remember last framesID for debugging purpose
              _lastFrameIDCollection.Add(frameID);
            }
            bool alreadyLockedByConsumer = false;
            quarorioResult = _cpSystem.SystemResourceManager.ExclusivelyLockResource(sessionID, fileIDList, ResourceConsumerID.CaliWizard, "Cali Wizard locking print job", out alreadyLockedByConsumer);
            if (quarorioResult.Succeeded)
            {
              // Monitoring starts only after the lock succeeds, and the helper's later result
              // triggers the unlock in the result handler.
              _printHelper.StartPrintMonitoring(null, frameIDCollection, sessionID, _printerID);
            }
            _resLockListMutex.ReleaseMutex();
          }
          else
          {
            EventsHelper.FireAsync(m_Printed, this, new MeasureStepPrintedEventArgs(null, false, false, "Internal Error: Failed to lock print session ressources.", Guid.Empty));
            return;
          }
        }

        // Reached when job creation or the resource lock failed; the failure's user message goes
        // out asynchronously.
        if (!quarorioResult.Succeeded)
        {
          EventsHelper.FireAsync(m_Printed, this, new MeasureStepPrintedEventArgs(null, false, false, quarorioResult.UserMessage, Guid.Empty));
        }
      }
    }

    /// <summary>
    /// Returns true only when the caller now holds the mutex and must release it; any exception
    /// from WaitOne is traced and treated as not acquired.
    /// </summary>
    private bool AccessResLockList()
    {
      bool mutexListAccessed = false;
      try
      {
        mutexListAccessed = _resLockListMutex.WaitOne(60000, true);
      }
      catch (Exception ex)
      {
        Trace(ex, "AccessResLockList");
        mutexListAccessed = false;
      }

      return mutexListAccessed;
    }
    
    /// <summary>
    /// Cancelled jobs keep their lock and stay listed, so Dispose releases them later; other jobs
    /// are unlocked and removed here. OnPrinted is raised in every case, even when the mutex could
    /// not be taken.
    /// </summary>
    void _printHelper_PrintResultEventHandler(object sender, MeasureStepPrintedEventArgs e)
    {
      if (!e.Cancelled && AccessResLockList())
      {
        _cpSystem.SystemResourceManager.UnLockResources(e.JobID);

        if (_printResourceLockSessionIDList.Contains(e.JobID))
        {
          _printResourceLockSessionIDList.Remove(e.JobID);
        }
        _resLockListMutex.ReleaseMutex();
      }
      EventsHelper.FireAsync(m_Printed, this, e);
    }

    event EventHandler<MeasureStepPrintedEventArgs> IVisualValidationStep.OnPrinted
    {
      add { m_Printed += value; }
      remove { m_Printed -= value; }
    }

    event EventHandler<MeasureStepPrintingEventArgs> IVisualValidationStep.OnPrinting
    {
      add 
      {
        m_Printing += value;
        // Subscribers are also attached to the helper's own progress event, so real printing
        // progress reaches them without being forwarded here.
        _printHelper.PrintProgressEventHandler += value;
      }
      remove
      {
        m_Printing -= value;
        _printHelper.PrintProgressEventHandler -= value;
      }
    }

    public void Dispose()
    {
      Dispose(true);
    }

    /// <summary>
    /// Synchronized serializes Dispose calls on this instance, and _disposed turns repeated calls
    /// into no-ops.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    protected void Dispose(bool disposingManagedObjects)
    {
      if (_disposed)
        return;

      if (disposingManagedObjects)
      {
        if (AccessResLockList())
        {
          foreach (var printSessionID in _printResourceLockSessionIDList)
          {
            _cpSystem.SystemResourceManager.UnLockResources(printSessionID);
          }
          _resLockListMutex.ReleaseMutex();
        }
        _resLockListMutex.Close();

        if (_printHelper != null)
        {
          _printHelper.PrintResultEventHandler -= _printHelper_PrintResultEventHandler;
          _printHelper.Dispose();
        }

        GC.SuppressFinalize(this);
      }

      // The profile cleanup runs whether or not managed objects are being disposed.
      ProfileUtil.DeleteTemporary(_profile, _logCategoryName);
      _disposed = true;
    }
    #endregion
    #endregion
  }
}
