using System;
using System.Runtime.InteropServices;
using QUARORIO.Caching;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.SmartHotfolder;
using QUARORIO.CPTypes.System;
using QUARORIO.CPInterop;
using QUARORIO.Db;
using QUARORIO.JobCreator.Interfaces;
using QUARORIO.Nesting;
using QUARORIO.Types;
using BasicTools.Interfaces;

namespace QUARORIO.JobCreator
{
    [ComVisible(false)]
    internal interface IJCSystem : IWorkflowSystem
    {
        ISmartHotfolderRuleSetApplier SmartHotfolderRuleSetApplier { get; }
        string InstallPath { get; }
        /// <summary>
        /// Datbase connection class to CP and CT db's
        /// </summary>
        ICPDatabase Db { get; }

        /// <summary>
        /// CP datbase connection
        /// </summary>
        IDbCommon DbCommon { get; }

        /// <summary>
        /// CT database connection
        /// </summary>
        IDbGUI DbGUI { get; }

        IJobTreeAccessor JobTreeAccessor { get; }

        /// <summary>
        /// CP db cache
        /// </summary>
        IDbInfoCache DbInfoCache { get; }

        IFrameCache FrameCache { get; }

        /// <summary>
        /// Nesting specific job pool
        /// </summary>
        INestingJobPool<JobNestingInformation> NestingJobPool { get; }
        
        /// <summary>
        /// The public job pool
        /// </summary>
        IJCPools Pools { get; }

        ICPSystemDefaults SystemDefaults { get; }

        /// <summary>
        /// Contains Interop specific methods
        /// </summary>
        IInterop Interop { get; }

        /// <summary>
        /// JobCreator updates
        /// </summary>
        IJCUpdatesCollector UpdatesCollector { get; }
        /// <summary>
        /// Cached list of all SpotColors
        /// </summary>
        IEntityCache<SpotColor> SpotColors { get; }

        /// <summary>
        /// Cached Workflow list
        /// </summary>
        IEntityCache<IWorkflow> Workflows { get; }

        /// <summary>
        /// Cached Nesting template list
        /// </summary>
        IEntityCache<INestingTemplate> NestingTemplates { get; }

        IEntityCache<PaperSizeSettings> PaperSizeSettings { get; }

        IEntityCache<PrinterTypeSettings> PrinterTypeSettings { get; }

        /// <summary>
        /// Init has to succeed before the caches and pools are used; CleanUp releases them.
        /// </summary>
        bool Init();
        void CleanUp();
        /// <summary>
        /// Returns whether the load could be found; the load itself comes back through
        /// currPrinterLoad.
        /// </summary>
        bool GetPrinterLoad(Guid currPrinterID, bool withRip, out double currPrinterLoad);
    }
}
