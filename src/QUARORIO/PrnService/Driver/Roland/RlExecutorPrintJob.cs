/*
 * Runs Roland print jobs. Cut-only jobs get a nested single-print executor that only runs host
 * processing on the layer jobs, while other jobs use the base single-print executor. When the
 * NonSquareRolandLG setting is on, GetNonSquareScaleFactors runs for certain VersaUV printer
 * types. It copies non-square scale factors and a reverse-print flag from calibration settings
 * onto the job and onto each of its layers.
 */
using System;
using System.Threading;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Common.HostRip;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.BasicTypes.States;
using QUARORIO.PrnShared.Roland.VersaUV.Capabilities;
using QUARORIO.BasicTypes.Interfaces;

namespace QUARORIO.PrnService.Driver.Roland
{
  class RlExecutorPrintJob : ExecutorPrintJobBase
  {
    public RlExecutorPrintJob(IcpPrintJob action)
      : base(action)
    { }

    #region ExecutorPrintJobBase
    protected override ExecutorForSinglePrintBase CreateExecutorForSinglePrint()
    {
      // A job whose purpose is Cut bypasses the normal printing path.
      if (ActionPrintJob.Purpose == global::QUARORIO.CPTypes.PrintJobPurpose.Cut)
      {
        return new RlExecutorCutOnlyJob(ActionPrintJob, ExecutionContext);
      }

      return base.CreateExecutorForSinglePrint();
    }

    protected override void GetNonSquareScaleFactors()
    {
      try
      {
        if(Properties.Settings.Default.NonSquareRolandLG)
        {
          // True for the two RMO model types. Only these can also receive the reverse-print flag
          // below.
          bool GetHwSettingsRLM = (ActionPrintJob.Printer.GetType() == typeof(QUARORIO.PrnShared.Roland.VersaUV.RMOModel_180InstalledPrinter)
                      || ActionPrintJob.Printer.GetType() == typeof(QUARORIO.PrnShared.Roland.VersaUV.RMOModel_240InstalledPrinter));
          // These are exact type comparisons, so subclasses of these printer types do not match.
          if (ActionPrintJob.Printer.GetType() == typeof(QUARORIO.PrnShared.Roland.VersaUV.RLGModel_300InstalledPrinter)
                      || ActionPrintJob.Printer.GetType() == typeof(QUARORIO.PrnShared.Roland.VersaUV.RLGModel_540InstalledPrinter)
                      || ActionPrintJob.Printer.GetType() == typeof(QUARORIO.PrnShared.Roland.VersaUV.RLGModel_640InstalledPrinter)
                      || GetHwSettingsRLM)
          {
            // Factors are rounded to two decimals before the test. For example, 1.004 rounds to
            // 1.00 and counts as square, leaving NonSquareX/Y untouched. 1.006 rounds to 1.01, and
            // then both unrounded factors are copied. Only the first page's calibration settings
            // are read.
            if(Math.Round(ActionPrintJob.Pages[0].HwPageSettings.HwCalisetSettings.ScaleSquareXFactor, 2) != 1
              || Math.Round(ActionPrintJob.Pages[0].HwPageSettings.HwCalisetSettings.ScaleSquareYFactor, 2) != 1)
            {
              ActionPrintJob.NonSquareX = ActionPrintJob.Pages[0].HwPageSettings.HwCalisetSettings.ScaleSquareXFactor;
              ActionPrintJob.NonSquareY = ActionPrintJob.Pages[0].HwPageSettings.HwCalisetSettings.ScaleSquareYFactor;
            }
            // The print mode is cast to Rl2PrintMode. The flag is set only when its
            // ReversePrintRoland text is exactly "ON".
            if (GetHwSettingsRLM
              && ((Rl2PrintMode)(ActionPrintJob.Pages[0].HwPageSettings.HwCalisetSettings.Printmode)).ReversePrintRoland == "ON")
            {
              ActionPrintJob.ReversePrintRoland = true;
            }

            // Each layer is tested the same way against its own calibration settings. Every change
            // it makes also marks the job through SetDirtyReadFlg.
            if(ActionPrintJob.MultiLayer != null && ActionPrintJob.MultiLayer.Layers != null)
            {
              foreach (IcpLayerJob Layer in ActionPrintJob.MultiLayer.Layers)
              {
                if (Math.Round(Layer.HwCalisetSettings.ScaleSquareXFactor, 2) != 1 
                  || Math.Round(Layer.HwCalisetSettings.ScaleSquareYFactor, 2) != 1)
                {
                  Layer.NonSquareX = Layer.HwCalisetSettings.ScaleSquareXFactor;
                  Layer.NonSquareY = Layer.HwCalisetSettings.ScaleSquareYFactor;
                  ActionPrintJob.SetDirtyReadFlg();
                }
                if (GetHwSettingsRLM
                  && ((Rl2PrintMode)(Layer.HwCalisetSettings.Printmode)).ReversePrintRoland == "ON")
                {
                  Layer.ReversePrintRoland = true;
                  ActionPrintJob.SetDirtyReadFlg();
                }
              }
            }
          }
        }        
      }
      catch (Exception ex)
      {
        // Any exception is logged and swallowed, including one from the casts, an empty Pages list
        // or a null settings object. Values already set before the failure stay on the job.
        global::BasicTools.Logging.Logging.LogException(ex);
      }
    }
		#endregion

		#region RlExecutorCutOnlyJob
		/// <summary>
		/// Single-print executor for cut-only jobs. It runs host processing over the job's layer
		/// list instead of the normal print path.
		/// </summary>
		class RlExecutorCutOnlyJob : QUARORIO.PrnService.Driver.Common.ExecutorForSinglePrintBase
    {
      public RlExecutorCutOnlyJob(IcpPrintJob action, ExecutionContextDual context)
        : base(action, context)
      { }

      protected override void DoPrintSingleCopy(bool dequeueAfterPrint)
      {
        try
        {
          HostProcessingSimpleExecutor hostProcessingExecutor = new HostProcessingSimpleExecutor(Action, ExecutionContext);
          // The layer list is disposed when this block ends, which is after host processing has
          // run.
          using (HwLayerJobList layerJobList = new HwLayerJobList(Action, ExecutionContext))
          {
            // Casts the layer enumerator to ICountEnumerator and advances it once, so it sits on
            // the first layer job. MeetOutput then hands it to host processing before Execute
            // runs.
            ICountEnumerator<IHwPrintJob> subJobs = layerJobList.GetEnumerator() as ICountEnumerator<IHwPrintJob>;
            subJobs.MoveNext();
            hostProcessingExecutor.MeetOutput(subJobs);
            hostProcessingExecutor.Execute();
            Sleep(0); //yield to other threads
          }
        }
        catch (CancellationException)
        {
          // Cancellation is rethrown unchanged. Other exceptions are not caught here.
          throw;
        }
      }
    }
		#endregion
	}
}
