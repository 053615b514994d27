/*
 * Derives from UpdateItem for job status changes, frame changes tied to a job, and time updates;
 * each passes an id and an action code to the base.
 */
using System;

namespace QUARORIO.CPTypes.System
{
	public class UpdateJobStatusItem : UpdateItem
	{
		private readonly PrintStatus _jobStatus;

		public UpdateJobStatusItem(Guid id, uint action, PrintStatus jobStatus) : base(id, action)
		{
			_jobStatus = jobStatus;
		}

		public PrintStatus JobStatus
		{
			get
			{
				return _jobStatus;
			}
		}            
	}	

	public class UpdateFrameItem : UpdateItem
	{
		private readonly Guid _jobID;

		public UpdateFrameItem(Guid id, uint action, Guid jobID) : base(id, action)
		{			
			_jobID = jobID;
		}

		public Guid JobID
		{
			get
			{
				return _jobID;
			}
		}
	}

	public class UpdateTimeItem : UpdateItem
	{
		/// <summary>
		/// Each instance gets a new Guid and action code 4.
		/// </summary>
		public UpdateTimeItem() : base(Guid.NewGuid(), 4u)
		{
		}
	}	
}
