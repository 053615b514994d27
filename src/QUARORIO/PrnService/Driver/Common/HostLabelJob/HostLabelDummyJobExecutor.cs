/*
 * Drives a label print job page by page without building a label source: each page waits for a
 * hardware label job to arrive through MeetOutput, then runs the dummy start, execute and end page
 * calls on it. MeetOutput and Execute share _hwLabelJob and _proceedRipEvent, and the state moves
 * from Planning to RipReady to RipWorking for one print chain.
 */
using QUARORIO.CPInterop;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnService.Driver.Common.HostRip;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Uitls;
using System;
using System.Threading;

namespace QUARORIO.PrnService.Driver.Common.HostLabelJob
{
  internal class HostLabelDummyJobExecutor : HostProcessingExecutor
  {

    /// <summary>
    /// Set only by MeetOutput and read by Execute after the wait on _proceedRipEvent.
    /// </summary>
    private IHwLabelJob _hwLabelJob = null;

    public HostLabelDummyJobExecutor(IcpPrintJob action, ExecutionContextDual context)
      : base(action, context)
    {
    }

    protected override string ThreadNameClassAlias
    {
      get
      {
        return "BaseLabel";
      }
    }

    public void MeetOutput(IHwLabelJob hwLabelJob)
    {
      lock (this._proceedRipEvent)
      {
        // The job is stored before the event is set, so a thread released from the wait already
        // finds it.
        this._hwLabelJob = hwLabelJob;
        this._proceedRipEvent.Set();
      }
    }

    protected override void Execute()
    {
      // Runs only when there is a measure job and file output is absent or disabled; for example,
      // HasMeasureJob true with FileOut null proceeds.
      if (!this.ActionPrintJob.HasMeasureJob || this.ActionPrintJob.FileOut != null && this.ActionPrintJob.FileOut.Enabled)
        return;
      this._state.Promote(HostProcessingExecutor.States.Planning);
      ChainInfo chainId = new ChainInfo();
      chainId.chainType = ChainInfo.ChainType.ctPrint;
      Cp05PrintJobStatusSink statusSink = new Cp05PrintJobStatusSink(this.ActionPrintJob.Response.Current as QUARORIO.PrnShared.Common.CpAction.Cp05PrintJobResponse, this.ExecutionContext);
      // Every page shares this one chain id and its initial state.
      this.SetupInitialStateForChain(chainId, null);
      foreach (IcpPage page in this.ActionPrintJob.Pages)
      {
        using (LabelJobChainProcessor ripJobChain = new LabelJobChainProcessor(chainId, this.ExecutionContext, page, statusSink))
        {
          this.CheckForCancel();
          this._progressingChain = ripJobChain;
          ripJobChain.HwPrintJob = this._hwLabelJob;
          this.PromoteStateForChain(HostProcessingExecutor.States.RipReady, chainId, null);
          // Blocks with -1 as the timeout until MeetOutput sets the event.
          this.WaitAny(new WaitHandle[1]
          {
            this._proceedRipEvent
          }, -1);
          this.PromoteStateForChain(HostProcessingExecutor.States.RipWorking, chainId, null);
          this._hwLabelJob.StartJob(this.ActionPrintJob);
          Logger.LogDetail("HostLabelJob process. Action ID = {0}.", new object[1]
          {
            this.ActionPrintJob.Ticket.Current.ID
          });
          this._hwLabelJob.StartPageDummy(page);
          this._hwLabelJob.ExecuteDummyLabel();
          this._hwLabelJob.EndPage();
          this.CheckForCancel();
          // Cleared before the chain processor is disposed at the end of the using block.
          this._progressingChain = null;
        }
      }
    }

    private Container4IRead CreateLabelJobSource(string labelJobXml)
    {
      Container4LabelJob container4LabelJob = new Container4LabelJob();
      container4LabelJob.Init(labelJobXml);
      return container4LabelJob;
    }

  }
}
