/*
 * Prints the label job of a print action and waits for it to finish. DoPrintSingleCopy creates the
 * hardware label job and picks a host executor: a dummy one when the job holds no label and the
 * stored label mode allows adding labels, the regular one otherwise. It starts that executor and a
 * control job watching the label job, then polls until the host side signals completion, resuming
 * the job whenever it is held. It then requires RipDone and waits for the printer to be ready, for
 * a time derived from the first page's height.
 */
using QUARORIO.PrnService.Driver.Common.HostLabelJob;
using QUARORIO.PrnService.Driver.Common.HostRip;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Uitls;
using System;
using System.Linq;
using System.Threading;

namespace QUARORIO.PrnService.Driver.Common
{
	using BasicTools.Util;
	using CPTypes;
	using QUARORIO.PrnService.Driver.Api;

	internal class ExecutorForLabelJobBase : ExecutorForSinglePrintBase, IDisposable
	{
		private IHwLabelJob _hwLabelJob;
		/// <summary>
		/// Number of attempts in WaitForPrinterReady; the constructor can only raise it above 180.
		/// </summary>
		protected int _labelJobPrintMaxWaitTimeSeconds = 180;
		private HostProcessingExecutor _hostExecutor;
		public ExecutorForLabelJobBase( IcpPrintJob action, ExecutionContextDual context )
			: base( action, context )
		{
			CalculateLabelJobPrintTime(action);
		}

		private void CalculateLabelJobPrintTime(IcpPrintJob action)
		{
			var page = action.Pages.FirstOrDefault();

			// Without pages the default wait time is kept.
			if(page == null)
			{
				return;
			}

			// JobSize is used only when present with positive width, otherwise the page size.
			// Example: height 10000 gives 10000*5/1000 = 50, times 60 = 3000, which replaces 180;
			// height 600 gives 3*60 = 180, not greater, so 180 stays.
			var jobSize = page.JobSize != null && page.JobSize.width > 0 ? page.JobSize : page.Size;

			var waitingTimeSec = (int)Math.Round(jobSize.height * 5 / 1000, 0, MidpointRounding.AwayFromZero) * 60;

			if (waitingTimeSec > _labelJobPrintMaxWaitTimeSeconds)
			{
				_labelJobPrintMaxWaitTimeSeconds = waitingTimeSec;
			}
		}


		public override void Dispose()
		{			
			
			if ( _hwLabelJob != null ) {
				_hwLabelJob.Dispose();
				_hwLabelJob = null;
			}
		}

		public override void PrintSingleCopy( bool dequeueContextAfterPrint )
		{
			var isFileOut = Action.FileOut != null && Action.FileOut.Enabled;

			// Nothing is printed when there is no label job or when output goes to a file.
			if ( Action.HasLabelJob && !isFileOut ) {
				Logger.LogMessage( "LabelJob started. ID = {0}.", Action.Ticket.Current.ID );
				DoPrintSingleCopy( dequeueContextAfterPrint );
				Logger.LogMessage( "LabelJob finished. ID = {0}.", Action.Ticket.Current.ID );
			}
		}
		
		protected override void DoPrintSingleCopy( bool dequeueContextAfterPrint )
		{
			try {
				_hwLabelJob = Action.Printer.ConnectedTo.CreateHwLabelJob( ExecutionContext, Action );

				if(!_hwLabelJob.IsLabelContainedInJob(Action))
				{
					string modeStr = string.Empty;
					ProofControlAddOnProcessingMode mode = ProofControlAddOnProcessingMode.NoLabelsAdded;
				
					// A missing or unparsable label mode ends the copy with an error log but
					// without an exception.
					if(!Action.MeasurementDb.GetPrintLabelSettings(out modeStr) || !global::BasicTools.Util.EnumUtil<ProofControlAddOnProcessingMode>.TryParse(modeStr, ref mode))
					{
						Logger.LogError("LabelMode can not be found.");
						return;
					}

					if(mode == ProofControlAddOnProcessingMode.NoLabelsAdded)
					{
						Logger.LogMessage("LabelJob is invalid. ID = {0}.", Action.Ticket.Current.ID);
						return;
					}

					HostLabelDummyJobExecutor hostLabelDummyJobExecutor = new HostLabelDummyJobExecutor(Action, ExecutionContext);

					hostLabelDummyJobExecutor.MeetOutput(_hwLabelJob);

					_hostExecutor = hostLabelDummyJobExecutor;
				}
				else 
				{
					HostLabelJobExecutor hostLabelJobExecutor = new HostLabelJobExecutor( Action, ExecutionContext );

					hostLabelJobExecutor.MeetOutput(_hwLabelJob);

					_hostExecutor = hostLabelJobExecutor;
				}

				_hostExecutor.Start();

				CreateHwControlJob( new IHwLabelJob[] { _hwLabelJob } );

				// WaitAny's result is the index in this array: 0 and 1 are the held-on-start and
				// held-on-end events, 2 is the host executor's completion; any other result
				// repeats the poll.
				var waitEvents = new WaitHandle[]{ CurrentHwPrintJob.HeldOnStart, CurrentHwPrintJob.HeldOnEnd, _hostExecutor.AsyncWaitHandle };

				while ( true) {
					CheckForPrinterFailure();
					ConsolidateStates();
					var waitedFor = WaitAny(waitEvents, 100 );
					if ( waitedFor == 0 ) {
						ResumePrintJob();
					} else if ( waitedFor == 1 ) {
						//there is a possibility to be reached a event after the data was sent
						//but printing is not finished - so may resume it automatically
						ResumePrintJob();
					} else if ( waitedFor == 2 ) {
						//all files are written - printing should be finished and the printer
						//will be free to proceed next print job without building up a long queue
						break;
					}
				}				
				if ( _hostExecutor.State != HostProcessingExecutor.States.RipDone ) {
					throw new HostProcessingFailedException();
				}
				Logger.LogMessage( "LabelJob wait for end. Action ID = {0}.", Action.Ticket.Current.ID );

				WaitForPrinterReady();
				ConsolidateStates();
			} catch ( CancellationException ) {
				Logger.LogMessage( "LabelJob was canceled. Action ID = {0}.", Action.Ticket.Current.ID );
				// Errors while cancelling are only logged, so the original CancellationException
				// is still rethrown.
				try {
					//Cancel host
					CancelHostProcessing();
					WaitForHostProcessing();
					//... to avoid reset of cancellation in ResetCancel
					ExecutionContext.ResetCancel();

					CancelPrintJob();
					WaitForCancelation();
				} catch ( Exception ex ) {
					Logger.LogMessage( "Error during cancel. Action ID = {0}. " + ex.Message, Action.Ticket.Current.ID );
				}
				throw;
			}
		}
		
		protected override IHwPrintJob CurrentHwPrintJob {
			get { return _hwLabelJob; }
		}

		protected override QUARORIO.PrnShared.Api.IProgress<HostProcessingExecutor.States> ProcessingProgress {
			get { return _hostExecutor.Progress; }
		}

		protected virtual void WaitForPrinterReady()
		{
			// One IsReady check per second of the wait time, with a one second delay between
			// attempts.
			int attemptsCount = _labelJobPrintMaxWaitTimeSeconds;
			// If the printer never reports ready, the loop gives up silently once the attempts run
			// out, about 179 one-second sleeps for the default of 180.
			do {
				if ( _hwControlJob.IsReady() ) {
					break;
				} else if ( --attemptsCount <= 0 ) {
					break;
				}
				Sleep( 1000 );
			} while ( true );
		}

		protected override CpResponsePhases ResponsePhasePrinting {
			get { return CpResponsePhases.PrintingLabels; }
		}
	}
}
