/*
 * Walks a job tree from Start, descending through the children of the job and of each frame and
 * stopping at the first child that returns a failure. Strips, job strips, labels and roots are not
 * changed, and a null job counts as success.
 */
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using System.Diagnostics;
using JobElements = QUARORIO.Caching.JobElements;

namespace QUARORIO.CacheStructure.Controllers
{
	class SkipOpenColorCallsVisitor : IVisitorLauncher<IJob>, IVisitor
	{
		private ICPSystem _cpSystem;
		public SkipOpenColorCallsVisitor(ICPSystem iSystem)
		{
			_cpSystem = iSystem;
		}

		#region Interfaces

		#region IVisitorLauncher<IJob> Members

		public IQuarorioResult Start(IJob job)
		{
			Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");

			if (job == null)
			{
				return QuarorioResultFactory.GetSuccess();
			}

			var result = QuarorioResultFactory.GetSuccess();
			result = VisitChildPattern.VisitChild(this, job);
			return result;
		}

		#endregion

		#region IVisitor Members

		/// <summary>
		/// Returns the first failing child result and skips the rest of the frame's children.
		/// </summary>
		public IQuarorioResult VisitFrame(JobElements.Frame frame)
		{
			foreach (var jobElement in frame.ChildsList)
			{
				var res = VisitChildPattern.VisitChild(this, jobElement);
				if (!res.Succeeded)
				{
					return res;
				}
			}
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitImage(JobElements.ImageDef image)
		{
			foreach (var channel in image.Channels) ;

			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Unlike the frame handler, this one walks ChildsList and ends the traversal early on the
		/// first failed child.
		/// </summary>
		public IQuarorioResult VisitJob(JobElements.Job job)
		{
			foreach (var jobElement in job.ChildsList)
			{
				var res = VisitChildPattern.VisitChild(this, jobElement);
				if (!res.Succeeded)
				{
					return res;
				}
			}
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitJobRoot(JobElements.JobRoot jobRoot)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitJobStrip(JobElements.JobStrip jobStrip)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitLabel(JobElements.Label label)
		{
			return QuarorioResultFactory.GetSuccess();
		}

		public IQuarorioResult VisitStrip(JobElements.Strip strip)
		{
			return QuarorioResultFactory.GetSuccess();
		}


		#endregion

		#endregion
	}
}
