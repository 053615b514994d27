/*
 * Reads a job by ID, ignoring ReadJob's success flag and returning its out value.
 */
using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Db;

namespace CPTools.Controller.Job
{
	public class JobUtil
	{
		public static IJob RetrieveJobWithoutFrames(Guid jobId, IDbGUI dbGui)
		{
			IJob cachedJob;
			dbGui.ReadJob(jobId, out cachedJob);
			return cachedJob;
		}
	}
}
