/*
 * Connects native CP status callbacks to a Cp05PrintJobResponse. Errors and progress messages sent
 * by the engine are appended to the response, and progress updates are also raised as
 * StatusChanged events tagged with their source. When the engine polls GetStatus, it receives the
 * response's job state converted to the native status enum, or aborted once the execution context
 * is cancelled. Dispose detaches the response, after which SetError and SetStatus do nothing.
 */
using System;
using System.Text;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnService.Driver.Common.HostRip
{
	internal  class Cp05PrintJobStatusSink: CPInterop.StatusManaged, IDisposable
	{
		private Cp05PrintJobResponse _jobResponse;
		private  readonly ExecutionContextDual _context;
		/// <summary>
		/// Last message from the image writer, compared against the next one to detect a change of
		/// message.
		/// </summary>
		private string _writeImageRecentMessage;
		/// <summary>
		/// Counts changes between successive image-writer messages; messages A, A, B, A give 0, 0,
		/// 1, 2.
		/// </summary>
		private int _writeImageDistinctCounter;
		// Reports of the image writer carry the id of its engine class.
		private static readonly Guid s_knownSourceGMGimageWrite = typeof(CPInterop.Container4GMGimageWrite).GUID;
		public Cp05PrintJobStatusSink(Cp05PrintJobResponse jobResponse, ExecutionContextDual context)
		{
			_jobResponse = jobResponse;
			_context = context;
		}
		public event EventHandler<StatusEventArgs> StatusChanged;
		public override void SetError(string message, Guid id)
		{
			if (_jobResponse != null)
			{
				_jobResponse.AddError(new Cp05PrintJobMessage(message));
			}
		}
		public override void SetStatus(int progress, string message, Guid id)
		{
			if (_jobResponse != null)
			{
				// Null or empty messages, and those whose second character is '(', raise no event
				// and are not recorded.
				if ((message != null && message.Length >= 2 && message[1] == '(') || String.IsNullOrEmpty(message))
				{
					return;
				}

				if (StatusChanged != null)
				{
					StatusEventArgs.Sources source = StatusEventArgs.Sources.Unknown;
					// Only image-writer reports advance the counter; reports from other sources
					// carry its current value with source Unknown.
					if (id == s_knownSourceGMGimageWrite)
					{
						source = StatusEventArgs.Sources.QuarorioImageWrite;
						if (_writeImageRecentMessage != null && _writeImageRecentMessage != message)
						{
							_writeImageDistinctCounter++;
						}
						_writeImageRecentMessage = message;
					}
					StatusChanged(this, new StatusEventArgs(progress, message, source, _writeImageDistinctCounter));
				}
				// Only messages with progress zero or below are stored in the response; positive
				// progress reaches listeners through the event alone.
				if (progress <= 0)
				{
					_jobResponse.AddMessage(new Cp05PrintJobMessage(message));
				}
			}
		}
		public override void GetStatus(Guid id, out CPInterop.StatusType status, out string message, out int progress)
		{
			// Cancellation takes precedence over whatever status the job response holds.
			if (_context.IsCancelled())
			{
				status = CPInterop.StatusType.stIsAborted;
			}
			else
			{
				switch(_jobResponse.Cp05StyleStatus)
				{
					#region Enum Conversion
					case Cp05StylePrintJobStatus.Cancelled:
						status = CPInterop.StatusType.stIsAborted;
						break;
					case Cp05StylePrintJobStatus.Done:
						status = CPInterop.StatusType.stIsCompletedSuccessfully;
						break;
					case Cp05StylePrintJobStatus.Error:
						status = CPInterop.StatusType.stIsWithErr;
						break;
					case Cp05StylePrintJobStatus.Processing:
						status = CPInterop.StatusType.stInProgress;
						break;
					case Cp05StylePrintJobStatus.None:
						status = CPInterop.StatusType.stNew;
						break;
					// Hold has no native equivalent and is reported as not started.
					case Cp05StylePrintJobStatus.Hold:
						status = CPInterop.StatusType.stNotStarted;
						break;
					case Cp05StylePrintJobStatus.Queued:
						status = CPInterop.StatusType.IsQueued;
						break;
					#endregion
					// Any status not listed above is reported as new, the same as None.
					default:
						status = CPInterop.StatusType.stNew;
						break;
				}
			}
			message =LastStatusMessge;
			// A response without progress is reported as 0 percent.
			progress = _jobResponse.Progress==null? 0 : _jobResponse.Progress.Percentage;
		}
		public string LastStatusMessge
		{
			get
			{
				// Returns the most recently added message, or null when there is none.
				return _jobResponse.Messages.Length > 0 ? _jobResponse.Messages[_jobResponse.Messages.Length - 1].Message : null;
			}
		}
		public string LastErrorMessage
		{
			get
			{
				return _jobResponse.Errors.Length > 0 ? _jobResponse.Errors[_jobResponse.Errors.Length - 1].Message : null;
			}
		}
		public string AllDetectedErrorMessages
		{
			get
			{
				// Errors are joined newest first, one per line; errors E1, E2, E3 give "E3", "E2",
				// "E1" on separate lines.
				if (_jobResponse.Errors.Length == 0)
				{
					return null;
				}
				var result = new StringBuilder();
				for (int i = 0; i < _jobResponse.Errors.Length; i++)
				{
					if (result.Length > 0)
					{
						result.AppendLine();
					}
					result.Append(_jobResponse.Errors[_jobResponse.Errors.Length -1 - i].Message);
				}
				return result.ToString();
			}
		}
		public void Dispose()
		{
			// After this, SetError and SetStatus return without doing anything.
			_jobResponse = null;
		}
		public class StatusEventArgs : EventArgs
		{
			public enum Sources
			{
				Unknown,
				QuarorioImageWrite
			}
			public readonly int Progress;
			public readonly string Message;
			public readonly Sources Source;
			/// <summary>
			/// Value of the sink's distinct-message counter at the time the event was raised.
			/// </summary>
			public readonly int WriteImageDistinctCounter;
			public StatusEventArgs(int progress, string message, Sources source, int writeImageDistinctCounter)
			{
				Progress = progress;
				Message = message;
				Source = source;
				WriteImageDistinctCounter = writeImageDistinctCounter;
			}
		}
		private const int cpTypesErrorState = 4;
	}
}
