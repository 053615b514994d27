/*
 * Job visitor that runs spot channel mapping over every image of a job before continuing with the
 * base class's job visit.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Controllers.Base;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;

using QUARORIO.CP.SpotColors;


namespace QUARORIO.CacheStructure.Image.Channel
{
    internal class ChannelVisitor : GenerousVisitorBase<ChannelVisitor>
    {

        private IDb3Connector _db3Connector;
        private ISpotColorPool _spotPool;
        private QUARORIO.Db.IDbCommon _db;


		/// <summary>
		/// The database, Db3 connector and spot color pool come from the workflow system; the cast
		/// throws if its pools are not IMainPools.
		/// </summary>
		public ChannelVisitor(QUARORIO.Caching.Interfaces.IWorkflowSystem system) 
        {
            _db = system.SystemDB.DBCommon;
			_db3Connector = ((IMainPools)system.WorkflowPools).SpotDb3Connector;
			_spotPool = ((IMainPools)system.WorkflowPools).SpotColorPool;
		}

		protected override QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitJobIntern(QUARORIO.Caching.JobElements.Job job)
		{
            SpotChannelMappingVisitor.VisitChannels(_db3Connector, _db, _spotPool, job);            
            
			return base.VisitJobIntern(job);
		}
	}
}
