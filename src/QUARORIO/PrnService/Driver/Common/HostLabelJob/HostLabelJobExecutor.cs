/*
 * Runs a label print job through a host rip chain, with one LabelJobChainProcessor per page. Each
 * page's chain is prepared from label job XML obtained from the hardware job, then the executor
 * reports RipReady and waits until MeetOutput supplies the hardware job and sets _proceedRipEvent.
 * After that it starts the hardware job, processes the chain and ends the job, with the state
 * moving from Planning to RipReady to RipWorking.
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
  internal class HostLabelJobExecutor : HostProcessingExecutor
  {

    private IHwLabelJob _hwLabelJob = null;

    public HostLabelJobExecutor(IcpPrintJob action, ExecutionContextDual context)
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
        // Stored before Set, so the thread released from the wait in Execute finds the job.
        this._hwLabelJob = hwLabelJob;
        this._proceedRipEvent.Set();
      }
    }

    protected override void Execute()
    {
      // Only a measure job is needed here; enabled file output does not stop processing and is
      // handed to Prepare instead.
      if (!this.ActionPrintJob.HasMeasureJob)
        return;
      this._state.Promote(HostProcessingExecutor.States.Planning);
      ChainInfo chainId = new ChainInfo();
      chainId.chainType = ChainInfo.ChainType.ctPrint;
      Cp05PrintJobStatusSink statusSink = new Cp05PrintJobStatusSink(this.ActionPrintJob.Response.Current as QUARORIO.PrnShared.Common.CpAction.Cp05PrintJobResponse, this.ExecutionContext);
      this.SetupInitialStateForChain(chainId, null);
      foreach (IcpPage page in this.ActionPrintJob.Pages)
      {
        using (LabelJobChainProcessor ripJobChain = new LabelJobChainProcessor(chainId, this.ExecutionContext, page, statusSink))
        {
          this.CheckForCancel();
          this._progressingChain = ripJobChain;
          ripJobChain.HwPrintJob = this._hwLabelJob;
          // The XML comes from the job held at this point, before the wait below, and
          // CreateLabelJobSource wraps it in a readable container.
          Container4IRead labelJobSource = this.CreateLabelJobSource(this._hwLabelJob.GetLabelJobXml(this.ActionPrintJob));
          ripJobChain.Prepare(labelJobSource, this.ActionPrintJob.FileOut);
          // RipReady is reported only once the chain has been prepared.
          this.PromoteStateForChain(HostProcessingExecutor.States.RipReady, chainId, null);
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
          // ProcessStart, ProcessChain and ProcessEnd bracket the rip work, and each page calls
          // StartJob and EndJob once on the hardware job.
          ripJobChain.ProcessStart();
          this.ProcessChain(ripJobChain);
          ripJobChain.ProcessEnd();
          this.CheckForCancel();
          this._hwLabelJob.EndJob();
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
