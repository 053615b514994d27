/*
 * Static factory methods that return the concrete product-info, job-state-observer and
 * proof-control-observer classes behind their interfaces. Each method passes the caller's
 * collaborators straight to the constructor, so callers only ever work with the interface types.
 */
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.Tools;
using QUARORIO.Db;

namespace QUARORIO.CP
{
    public class CPToolsFactory
    {
        public static IProductInfo CreateProductInfo()
        {
            return new QUARORIO.CPTools.ProductInfo.ProductInfo();
        }

        public static IMainProductInfo CreateMainProductInfo()
        {
            // Builds the same ProductInfo class as CreateProductInfo, but through the constructor
            // that takes a database connection, and calls DBConnectLoader.Create() every time it
            // runs.
            return new QUARORIO.CPTools.ProductInfo.ProductInfo(DBConnectLoader.Create());
        }

        public static IJobStateObserver CreateJobStateObserver(IUpdatesCollector updatesCollector, ICPDatabase cpDatabase, ICPSystem cpSystem)
        {
            return new JobStateObserver(updatesCollector, cpDatabase, cpSystem);
        }

        public static IJobAccountingObserver CreateJobStateObserver4JobAccounting(IUpdatesCollector updatesCollector, ICPDatabase cpDatabase, IPrinterPool cpIPrinterPool, ICPSystemDefaults cpICPSystemDefaults, JobAccountingDataAvailableDelegate aJobAccountingAvailableDelegate)
        {
            return new JobStateObjserver4JobAccounting(updatesCollector, cpDatabase, cpIPrinterPool, cpICPSystemDefaults, aJobAccountingAvailableDelegate);
        }

		public static CP.IJobStateObserver4JobFileWatcher		CreateJobStateObserver4JobFileWatcher			(ICPSystem cpSystem)
		{
			return new JobFileWatching.JobStateObserver4JobFileWatcher(cpSystem);
		}

		public static ProofControlAddOnUtilities.IProofControlEvaluationObserver CreateProofControlEvaluationObserver(IUpdatesCollector updatesCollector, ICPSystem cpSystem)
        {
            // The database handed to the observer is read from cpSystem.SystemDB, so cpSystem must
            // not be null here even though updatesCollector is passed separately.
            return new ProofControlAddOnUtilities.ProofControlEvaluationObserver(updatesCollector, cpSystem.SystemDB, cpSystem);
        }
    }
}
