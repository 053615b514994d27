using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
	public partial class CanonStatusServer : ICanonStatusServer
	{
		private CanonInkSet _inkSet;
		private CanonPrinterState _state;
		private int _reason;
		private int _topCommonStatusCode;
		private bool _initialized;
		private unsafe void* _printerAddress;
		private CanonSpectro _spectroServer;
		private static int _logMaxRecordCount;
		private static int s_refCounter;
		private static unsafe MutexCancellable* s_mutex;
		private static string s_jobLogPrefixConstStr;

		/// <summary>
		/// Exposes the ink dictionary of the current ink set directly.
		/// </summary>
		public virtual IDictionary<int, int> InkSet
		{
			
			get
			{
				var res = _inkSet.InkSet;
				GC.KeepAlive(this);
				return res;
			}
		}

		public virtual CanonPrinterState State
		{
			
			get
			{
				return _state;
			}
		}
		

		public virtual int TopCommonStatusCode
		{
			
			get
			{
				return _topCommonStatusCode;
			}
		}

		/// <summary>
		/// Prints the nozzle check pattern.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool NozzleCheck()
		{
			// Each test and alignment print differs only in the command code passed to TestPrint.
			return TestPrint(0x71);
		}

		/// <summary>
		/// Starts the standard head alignment.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool HeadAlignStandard()
		{
			return TestPrint(0x8b);
		}

		/// <summary>
		/// Starts the advanced head alignment.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool HeadAlignAdvanced()
		{
			return TestPrint(0x72);
		}

		/// <summary>
		/// Starts the expansion mode head alignment.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool HeadAlignExpansion()
		{
			return TestPrint(0x8c);
		}

		/// <summary>
		/// Starts the simple head alignment.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool HeadAlignSimple()
		{
			return TestPrint(0x8d);
		}

		/// <summary>
		/// Starts an X400 size standard head alignment.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool HeadAlignStandardX400()
		{
			return TestPrint(0x8e);
		}

		/// <summary>
		/// Starts an initial head alignment.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool HeadAlignInitial()
		{
			return TestPrint(0x8f);
		}

		/// <summary>
		/// Starts the media feed adjustment.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool MediaFeedAmountAdjustment()
		{
			return TestPrint(0x75);
		}

		/// <summary>
		/// Starts the extended calibration.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool Calibration()
		{

			// Uses the same code 0x8f as HeadAlignInitial, but goes through TestPrintEx.
			return TestPrintEx(0x8f);
		}

		public virtual void ProcessJobLogList()
		{
			// A null job status means the job log is processed without matching it against a
			// particular job.
			ProcessJobLogList((CanonJobStatus)null);
		}

		/// <summary>
		/// Creates the spectro server lazily on first call and returns the same instance
		/// afterwards.
		/// </summary>
		public virtual ICanonSpectroServer GetSpectroServer()
		{
			if (_spectroServer == null)
			{
				_spectroServer = new CanonSpectro();
			}
			return _spectroServer;
		}

		/// <summary>
		/// Sets the state offline.
		/// </summary>
		protected void SetStateOffline()
		{
			_state = CanonPrinterState.Offline;
		}

		/// <summary>
		/// Determines whether this instance is offline.
		/// </summary>
		/// <returns>
		///   <c>true</c> if this instance is offline; otherwise, <c>false</c>.
		/// </returns>
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool IsOffline()
		{
			return _state == CanonPrinterState.Offline;
		}


		/// <summary>
		/// Passes the current printer address to the spectro server, creating that server first if
		/// needed.
		/// </summary>
		protected unsafe void UpdateSpectroServer()
		{
			((CanonSpectro)GetSpectroServer()).UpdateIosContext(_printerAddress);
			GC.KeepAlive(this);
		}


		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			ReleaseResources();
		}


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// The job log is capped at 10 records; the static mutex starts null and the reference
		/// counter at zero.
		/// </summary>
		#region Printer connection

		// The Canon IOS library that talks to the printer over the network is not present, so
		// no connection can be established: the server stays offline, requests to the printer
		// report failure and no job log is read.

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool EstablishStatusRequestConnection(string ipAddress, QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
		{
			SetStateOffline();
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool ReadInkStatus(QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
		{
			return false;
		}

		public virtual void ReadPrinterState(QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
		{
			SetStateOffline();
		}

		/// <summary>
		/// Without a connection no job of this server is on the printer, so there is nothing to
		/// cancel.
		/// </summary>
		public virtual void CancelJob(Guid guidJob, QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
		{
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool HeadClean(QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
		{
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool NozzleCheck(QUARORIO.PrnShared.Api.ExecutionContextDual ctx) { return NozzleCheck(); }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool HeadAlignStandard(QUARORIO.PrnShared.Api.ExecutionContextDual ctx) { return HeadAlignStandard(); }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool HeadAlignAdvanced(QUARORIO.PrnShared.Api.ExecutionContextDual ctx) { return HeadAlignAdvanced(); }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool HeadAlignExpansion(QUARORIO.PrnShared.Api.ExecutionContextDual ctx) { return HeadAlignExpansion(); }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool HeadAlignSimple(QUARORIO.PrnShared.Api.ExecutionContextDual ctx) { return HeadAlignSimple(); }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool HeadAlignStandardX400(QUARORIO.PrnShared.Api.ExecutionContextDual ctx) { return HeadAlignStandardX400(); }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool HeadAlignInitial(QUARORIO.PrnShared.Api.ExecutionContextDual ctx) { return HeadAlignInitial(); }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool MediaFeedAmountAdjustment(QUARORIO.PrnShared.Api.ExecutionContextDual ctx) { return MediaFeedAmountAdjustment(); }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Calibration(QUARORIO.PrnShared.Api.ExecutionContextDual ctx) { return Calibration(); }

		/// <summary>
		/// A test print needs the printer connection, so it is not sent.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		private bool TestPrint(int command)
		{
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private bool TestPrintEx(int command)
		{
			return false;
		}

		/// <summary>
		/// Leaves the ref strings as the caller passed them.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool GetInfo(ref string printerModel, ref string serialNo, ref string version, ref string libVersion, QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
		{
			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool GetLoadedMediaInfo(ref List<CanonTrayInfo> trayInfoList, QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
		{
			return false;
		}

		public virtual ICanonJobStatus GetJobStatus(Guid guidJob, QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
		{
			return new CanonJobStatus(this, guidJob);
		}

		/// <summary>
		/// No job log can be read, so the job's status stays as it is.
		/// </summary>
		public virtual void UpdateJobStatusInformation(ICanonJobStatus info, QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
		{
		}

		protected virtual void ProcessJobLogList(CanonJobStatus job)
		{
		}

		private unsafe void ReleaseResources()
		{
			if (_spectroServer != null)
			{
				_spectroServer.Dispose();
				_spectroServer = null;
			}
			_printerAddress = null;
		}

		#endregion

		static CanonStatusServer()
		{
			_logMaxRecordCount = 10;
			s_refCounter = 0;
			unsafe
			{
				s_mutex = null;
			}
			s_jobLogPrefixConstStr = "JobLog-";
		}

		/// <summary>
		/// Holds the state of one job as reported by three sources: job complete information, the
		/// job list and the job result log.
		/// </summary>
		protected class CanonJobStatus : ICanonJobStatus
		{
			public CanonJobStatus(CanonStatusServer server, Guid guidJob)
			{
				_server = server;
				_guidJob = guidJob;
				_foundInJoblog = false;
				_foundInJoblist = false;
				_joblogStatus = CanonCompleteInfoState.Unknown;
				_joblistStatus = CanonJobState.Unknown;
			}

			/// <summary>
			/// UpdateInformation
			/// </summary>
			/// <param name="ctx"></param>
			public virtual void UpdateInformation(QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
			{

				_server.UpdateJobStatusInformation((ICanonJobStatus)this, ctx);
			}


			/// <summary>
			/// Gets a value indicating whether the job is finished.
			/// </summary>
			/// <value><c>true</c> if finished; otherwise, <c>false</c>.</value>
			public virtual bool Finished
			{
				// Job complete information takes precedence over the job list, and the job list
				// over the job log; being found only in the job log counts as finished.
				[return: MarshalAs(UnmanagedType.U1)]
				
				get
				{
					if (_foundCompleteInfo)
					{
						var jobState = _jobState;
						return jobState == CanonCompleteInfoState.Success
							|| jobState == CanonCompleteInfoState.SuccessAccountLimit
							|| jobState == CanonCompleteInfoState.Cancelled
							|| jobState == CanonCompleteInfoState.CancelledManagement
							|| jobState == CanonCompleteInfoState.WarningHpgl
							|| jobState == CanonCompleteInfoState.WarningGaroImage
							|| jobState == CanonCompleteInfoState.WarningGaroSettings;
					}
					if (_foundInJoblist)
					{
						var joblistStatus = _joblistStatus;
						return joblistStatus == CanonJobState.Completed
							|| joblistStatus == CanonJobState.Deleting
							|| joblistStatus == CanonJobState.Terminating;
					}
					return _foundInJoblog;
				}
			}

			/// <summary>
			/// Gets a value indicating whether this job has an error received in
			/// either job result log or job complete information.
			/// </summary>
			/// <value><c>true</c> if error; otherwise, <c>false</c>.</value>
			public virtual bool HasError
			{
				// Also counts a state whose low byte is 0 as an error. Only complete information
				// and the job log are consulted; the job list never reports an error.
				[return: MarshalAs(UnmanagedType.U1)]
				
				get
				{
					if (_foundCompleteInfo)
					{
						var jobState = _jobState;
						return jobState == CanonCompleteInfoState.Error
							|| jobState == CanonCompleteInfoState.ErrorTimeout
							|| jobState == CanonCompleteInfoState.ErrorPowerOff
							|| jobState == CanonCompleteInfoState.ErrorAccountLimit
							|| jobState == CanonCompleteInfoState.ErrorBoxStore
							|| jobState == CanonCompleteInfoState.ErrorScript
							|| jobState == CanonCompleteInfoState.ErrorMemoryFull
							|| jobState == CanonCompleteInfoState.ErrorCancelFP
							|| jobState == CanonCompleteInfoState.ErrorAuthentification
							|| jobState == CanonCompleteInfoState.ErrorTiff
							|| jobState == CanonCompleteInfoState.ErrorImageDecode
							|| jobState == CanonCompleteInfoState.ErrorArchive
							|| (sbyte)jobState == 0;
					}
					if (_foundInJoblog)
					{
						var joblogStatus = _joblogStatus;
						return joblogStatus == CanonCompleteInfoState.Error
							|| joblogStatus == CanonCompleteInfoState.ErrorScript;
					}
					return false;
				}
			}



			/// <summary>
			/// Gets a value indicating whether this job is paused.
			/// </summary>
			/// <value><c>true</c> if paused; otherwise, <c>false</c>.</value>
			public virtual bool IsPaused
			{
				[return: MarshalAs(UnmanagedType.U1)]
				
				get
				{
					if (_foundInJoblist)
					{
						var joblistStatus = _joblistStatus;
						return joblistStatus == CanonJobState.Interaction
							|| joblistStatus == CanonJobState.Pausing;
					}
					return false;
				}
			}

			/// <summary>
			/// Gets a value indicating whether this job was canceled.
			/// </summary>
			/// <value><c>true</c> if canceled; otherwise, <c>false</c>.</value>
			public virtual bool Canceled
			{
				[return: MarshalAs(UnmanagedType.U1)]
				
				get
				{
					return _foundCompleteInfo && _jobState == CanonCompleteInfoState.Cancelled;
				}
			}




			/// <summary>
			/// Gets the id.
			/// </summary>
			public Guid Id
			{
				get
				{
					return _guidJob;
				}
			}

			/// <summary>
			/// Processes the joblog item.
			/// </summary>
			/// <param name="id">The id.</param>
			/// <param name="status">The status.</param>
			[return: MarshalAs(UnmanagedType.U1)]
			public bool ProcessJoblogItem(Guid id, int status)
			{
				// A non-matching id clears the found flag, so only the most recently processed
				// item decides whether this job was seen in the log.
				if (id == _guidJob)
				{
					_foundInJoblog = true;
					// Only the low byte of the status is kept, sign-extended through sbyte.
					_joblogStatus = (CanonCompleteInfoState)(sbyte)status;
					return true;
				}
				_foundInJoblog = false;
				return false;
			}

			/// <summary>
			/// Processes the job complete state.
			/// </summary>
			/// <param name="id">The id.</param>
			/// <param name="status">The status.</param>
			[return: MarshalAs(UnmanagedType.U1)]
			public bool ProcessJobCompleteState(Guid id, int status)
			{
				// As for the job log, a mismatch resets the flag, so the last call alone decides.
				if (id == _guidJob)
				{
					_foundCompleteInfo = true;
					_jobState = (CanonCompleteInfoState)(sbyte)status;
					return true;
				}
				_foundCompleteInfo = false;
				return false;
			}

			/// <summary>
			/// Updates the state of the processed job.
			/// </summary>
			public void UpdateProcessedJob()
			{
				// Has an effect only when the job was seen in the job list.
				if (_foundInJoblist)
				{
					_joblistStatus = CanonJobState.Completed;
				}

			}

			protected Guid _guidJob;
			protected bool _foundInJoblist;
			protected bool _foundCompleteInfo;
			protected bool _foundInJoblog;
			protected CanonJobState _joblistStatus;
			protected CanonCompleteInfoState _jobState;
			protected CanonCompleteInfoState _joblogStatus;
			protected CanonStatusServer _server;
		};
	}
}
