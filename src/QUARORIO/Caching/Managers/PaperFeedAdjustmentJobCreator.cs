/*
 * Builds the jobs for a paper feed adjustment step. CustomizeJobs names each job after the current
 * iteration, and CreateJobs writes the first job and its frames to the GUI database and returns
 * that job's preview.
 */
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using BasicTools.Logging;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using BasicTools;
using QUARORIO.CPTypes.QuarorioResult;
using BT = BasicTools;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared;

namespace QUARORIO.Caching.Managers
{
	[Log("PaperFeedAdjustment")]
	public class PaperFeedAdjustmentJobCreator : JobCreatorBase
	{
		#region CONSTRUCTOR

		public PaperFeedAdjustmentJobCreator(JobManagerObject jobManager, QUARORIO.CPTypes.System.ICPSystem cpSystem) : base(jobManager, cpSystem)
		{
		}

		#endregion

		#region OVERRIDEN METHODS

		public override IQuarorioResult CreateJobs(IJobCreatorParams param, out List<IJob> jobs)
		{
			jobs = null;

			IQuarorioResult result = QuarorioResultFactory.GetSuccess();

			result = base.CreateJobs(param, out jobs);
			// A failed base result goes back unchanged, before anything is written to the
			// database.
			if (! result.Succeeded)
			{
				return result;
			}

			// Only the first job in the list is stored and previewed.
			if (! _cpSystem.SystemDB.DBGUI.WriteJobAndFrames(jobs[0]))
			{
				return QuarorioResultFactory.GetCustomError("Internal error: Failed to write job to DB!");
			}

			return CreatePreview(jobs[0]);
		}

		protected override IQuarorioResult CustomizeJobs(IJobCreatorParams jcParam, QUARORIO.CP.Printer.PrinterBase printer, List<IJob> jobs)
		{
			// The direct cast throws InvalidCastException if the parameters are of any other kind.
			QUARORIO.CPTypes.PaperFeedAdjustment.IPaperFeedAdjustmentJobCreatorParams param = (QUARORIO.CPTypes.PaperFeedAdjustment.IPaperFeedAdjustmentJobCreatorParams)jcParam;

			jobs.ForEach(delegate(IJob j)
			{
				// CurrentIteration is shown one-based: iteration 0 puts "1" into the name, and
				// every job gets the same name.
				string currentIteration = (param.CurrentIteration + 1).ToString();

				j.Name = string.Format(Resources.PaperFeedAdjustmentIteration, currentIteration);
			});

			return QuarorioResultFactory.GetSuccess();
		}

		#endregion
	}
}
