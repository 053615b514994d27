/*
 * Runs the measurement job of a print action: it creates the hardware measure job, starts a host
 * measurement executor on it and a control job watching it, then waits on the host's events. Each
 * start-measurement signal waits until the control job reports completion and then lets the host
 * acquire data, with response progress refreshed from the host state along the way. Cancellation
 * cancels the host, waits for it, resets the context's cancel flag, cancels the control job and
 * rethrows.
 */
using QUARORIO.PrnService.Driver.Common.HostMeasurement;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Uitls;
using System;
using System.Collections.Generic;
using System.Threading;

namespace QUARORIO.PrnService.Driver.Common
{
	using QUARORIO.PrnShared.Common;

	internal class ExecutorMeasurementJobBase : CancelableWaits, IDisposable
	{
		protected IcpPrintJob _action;
		protected ExecutionContextDual _context;
		protected IHwMeasureJob _hwMeasure;
		protected IHwControlJob _hwControl;
		protected HostMeasurementExecutor _hostMeasurement;

		public ExecutorMeasurementJobBase( IcpPrintJob action, ExecutionContextDual context )
		{
			_action = action;
			_context = context;
		}


		public void MeasureJob()
		{
			if ( _action.HasMeasureJob ) {
				Logger.LogMessage( "Measurement started. ID = {0}.", _action.Ticket.Current.ID );
				DoMeasureJob();
				Logger.LogMessage( "Measurement finished. ID = {0}.", _action.Ticket.Current.ID );
			}
		}

		protected ExecutionContextDual ExecutionContext {
			get { return _context; }
		}

		protected override System.Threading.ManualResetEvent CancelRequestEvent {
			get { return _action.CancelEvent; }
		}
		
		protected virtual void DoMeasureJob()
		{
			try {
				_hwMeasure = _action.Printer.ConnectedTo.CreateHwMeasureJob( _context, _action );

				_hostMeasurement = new HostMeasurementExecutor( _action, _context, _hwMeasure );
				_hostMeasurement.Start();
				CreateHwControlJob( new IHwMeasureJob[] { _hwMeasure } );

				var waitedFor = 0;
				
				var events = new WaitHandle[] { _hostMeasurement.AsyncWaitHandle, _hostMeasurement.StartMeasurementHandle };
				// The loop continues while WaitAny's result is above zero; index 0, the host
				// executor's completion handle, ends it, and index 1 triggers one measurement
				// round.
				do {
					waitedFor = WaitAny( events, 1000 );

					if ( waitedFor == 1 ) {
						_hwMeasure?.StartWaitingForResult();
						// Check if job is completed
						WaitCompleteJob();
						// Try to measure data and set corresponding result
						ResumeMeasurement();
					}
					ConsolidateStates();
				} while (waitedFor > 0);
				ConsolidateStates();
				// measurement process is continued
				Sleep( 1000 );
			} catch ( CancellationException ) {
				//Cancel host
				CancelHostProcessing();
				// The host must finish before the cancel flag is reset and the control job is
				// cancelled.
				WaitForHostMeasurement();
				ExecutionContext.ResetCancel();
				CancelMeasureJob();
				throw;
			}
		}

		protected virtual bool IsJobCompleted()
		{
			// File output needs no printer completion, and a missing control job also counts as
			// completed.
			if(_action.FileOut.Enabled){
				return true;
			}
			return _hwControl == null || _hwControl.IsCompleted();
		}

		protected virtual void CreateHwControlJob( IEnumerable<IHwMeasureJob> hwJobs )
		{
			// The control job is created once; if the printer returns none, nothing is watched and
			// IsJobCompleted treats the job as completed.
			if ( _hwControl == null ) {
				_hwControl = _action.Printer.ConnectedTo.CreateHwControlJob( _context );
				if ( _hwControl != null ) {
					_hwControl.AffectedPrintJob = _action;
					_hwControl.WatchPrintJobs( hwJobs );
				}
			}
		}

		protected virtual void ConsolidateStates()
		{
			// A fresh progress is built on each call; host states not listed leave it unset.
			ProgressManaged<CpResponsePhases> progress = new ProgressManaged<CpResponsePhases>();

			switch ( _hostMeasurement.State ) {
				case States.Waiting:
				case States.Prepairing:
					progress.Set( CpResponsePhases.Measuring );
					break;
				case States.Measuring:
					progress.Set( CpResponsePhases.Measuring, _hostMeasurement.Progress );
					break;
				case States.MeasuringDone:
					progress.Set( CpResponsePhases.Measuring, 100 );
					break;
				// While drying, progress is reported as the drying phase, not as measuring.
				case States.Drying:
					progress.Set( CpResponsePhases.Drying, _hostMeasurement.Progress );
					break;
			}
			// The response is written only when the phase or value changed.
			if ( !progress.Equals( _action.Response.Current.Progress ) ) {
				_action.Response.Current.Progress = progress;
			}
		}

		#region Control methods

		protected void WaitCompleteJob()
		{
			Logger.LogMessage( "Measurement wait end. ID = {0}.", _action.Ticket.Current.ID );

			// Sleeps before each check, so at least one second passes, and refreshes progress
			// meanwhile.
			do {
				Sleep( 1000 );
				ConsolidateStates();
			} while ( !IsJobCompleted() );
		}

		protected void ResumeMeasurement()
		{
			Logger.LogMessage( "Measurement aquire data. ID = {0}.", _action.Ticket.Current.ID );
			_hostMeasurement.ResumeMeasurement();
		}

		protected void CancelHostProcessing()
		{
			Logger.LogMessage( "Measurement was canceled. ID = {0}.", _action.Ticket.Current.ID );

			// Cancel is requested only while the host executor is still running.
			if ( _hostMeasurement != null && _hostMeasurement.IsCompleted == false ) {
				_hostMeasurement.RequestCancel();
			}
		}

		protected void WaitForHostMeasurement()
		{
			if ( _hostMeasurement != null ) {
				WaitHandle.WaitAll( new WaitHandle[] { _hostMeasurement.AsyncWaitHandle } );
			}
		}

		protected void CancelMeasureJob()
		{
			if ( _hwControl != null ) {
				_hwControl.CancelJob();
			}
		}

		public void Dispose()
		{
			// Only the measure job is disposed; the control job and host executor are not.
			if ( _hwMeasure != null ) {
				_hwMeasure.Dispose();
			}
		}

		#endregion Control methods
	}
}
