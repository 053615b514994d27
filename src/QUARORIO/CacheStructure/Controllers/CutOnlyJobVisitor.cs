using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Controllers.Base;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.States;
using QUARORIO.Caching.JobElements;
using PrintJobPurpose = QUARORIO.CPTypes.PrintJobPurpose;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
	/// <summary>
	/// Marks a job as cutting-only when at least one cut channel has cutting enabled and no other
	/// channel is enabled anywhere in the job.
	/// </summary>
	internal class CutOnlyJobVisitor : VisitorBase<CutOnlyJobVisitor>, IVisitorLauncher<IJobElement> 
	{
		#region Run Eval ---------------------------------------------------------------------

		/// <summary>
		/// These flags are reset at the start of each job visit.
		/// </summary>
		private bool _cutChannel = false;
		private bool _channelEnabled = false;


		/// <summary>
		/// This hook initialize a the visitor that will make the job as Cut Job
		/// if it is a max cut job
		/// </summary>
		/// <param name="jobElement" type="IJobElement">
		///    <para>
		///        the entry point of the visiting
		///    </para>
		/// </param>
		/// <returns>IQuarorioResult type. See. QuarorioResult.QuarorioResultFactory</returns>
		/// <history>
		///		Revision #:1.0.0.0 - 9/15/2006 7:29:15 PM 
		/// </history>
		public IQuarorioResult Start(IJobElement jobElement)
		{
			// A null entry point is reported as an error result instead of throwing.
			if (jobElement == null)
			{
				return QuarorioResultFactory.GetErrorFromException(new NullReferenceException());
			}
			return VisitChildPattern.VisitChild(this, jobElement);
		}

		/// <summary>
		/// This Job Visitor Sets the control Root for this Visitor
		/// </summary>
		/// <param name="jobRoot" type="QUARORIO.Caching.JobElements.JobRoot"></param>
		/// <returns>IQuarorioResult type. See. QuarorioResult.QuarorioResultFactory</returns>
		/// <history>
		///		Revision #:1.0.0.0 - 9/15/2006 7:28:51 PM 
		/// </history>
		public override IQuarorioResult VisitJobRoot(JobRoot jobRoot)
		{
			return VisitChildPattern.VisitChilds(this, jobRoot);
		}

		/// <summary>
		/// Job visitor. It will sets the job purpose for an all cut Channel Job. 
		/// this condition can be checked by other visitors after.
		/// </summary>
		/// <param name="job">IJob</param>
		/// <returns>IQuarorioResult type. See. QuarorioResult.QuarorioResultFactory</returns>
		/// <history>
		///		Revision #:1.0.0.0 - 9/15/2006 7:26:43 PM 
		/// </history>
		public override IQuarorioResult VisitJob(Job job)
		{	
			// Children are visited first so the channel flags are filled before the job purpose is
			// decided.
			_cutChannel = false;
			_channelEnabled = false;
			IQuarorioResult iRet = VisitChildPattern.VisitChilds(this, job);
			
			// A failed child visit leaves the purpose unchanged, even if the flags were already
			// set.
			if (iRet.Succeeded &&
				!_channelEnabled
				&& _cutChannel)
			{
				job.Purpose = PrintJobPurpose.Cut;
			}

			return iRet;
		}

		/// <param name="frame"></param>
		/// <returns>IQuarorioResult type. See. QuarorioResult.QuarorioResultFactory</returns>
		/// <history>
		///		Revision #:1.0.0.0 - 9/15/2006 7:26:31 PM 
		/// </history>
		public override IQuarorioResult VisitFrame(Frame frame)
		{
			return VisitChildPattern.VisitChilds(this, frame);
		}

		/// <param name="image">image definition</param>
		/// <returns>IQuarorioResult type. See. QuarorioResult.QuarorioResultFactory</returns>
		public override IQuarorioResult VisitImage(ImageDef image)
		{
			foreach (IChannel currentChannel in image.Channels)
			{
				// Cut channels count only through CutEnabled, and their own Enabled state is
				// ignored.
				if (currentChannel.ColorDefinition is ICutColorDefinition)
				{
					// The flags only ever change from false to true, so one matching channel in
					// any image decides the job.
					_cutChannel = _cutChannel || (currentChannel.ColorDefinition as ICutColorDefinition).CutEnabled;
				}
				else
				{
					_channelEnabled = _channelEnabled || currentChannel.Enabled;
				}
			}
			return QuarorioResultFactory.GetSuccess();
		}

		#endregion  -------------------------------------------------------------------------
	}
}
