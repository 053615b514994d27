/*
 * Builds and holds the shared objects the job creator works with: a database handle, a path
 * translator, interop, a job tree accessor, pools, entity caches and an updates collector. It
 * hands them out through read-only properties. Create only makes an empty instance, so nearly
 * every field stays null until Init runs. Init builds the parts in dependency order: database,
 * then defaults, then pools, then the caches and tools that read pool members, and it starts the
 * updates collector last. CleanUp, also reached through Release, stops the collector first and
 * then releases the pools and the database.
 */
using System;
using System.Runtime.InteropServices;
using BasicTools;
using BasicTools.Interfaces;
using BasicTools.Logging;
using CPTools.Pools;
using DbUpdatesLib;
using QUARORIO.Caching;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.Managers;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.SystemImpl;
using QUARORIO.CPInterop;
using QUARORIO.CPTools.ProductInfo;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.SmartHotfolder;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.JobCreator.Controllers;
using QUARORIO.JobCreator.Interfaces;
using QUARORIO.Nesting;
using QUARORIO.Types;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.JobCreator
{
    /// <summary>
    /// The system the job creator side (the job creator and the GalvaFen publisher) works with: its
    /// own database views, pools, caches and updates collector. Create builds it, Init brings it up
    /// (product info and its licence checks first, then the pools), Release tears it down again.
    /// Inside the running program it takes the program's product info, checked at its start.
    /// </summary>
    [Log("JobCreator")]
    [ComVisible(false)]
    internal class JCSystem : TraceBase<JCSystem>, IJCSystem
    {
        /// <summary>
        /// Created first in Init and used by almost every later step; InstallPath, DbCommon, DbGUI
        /// and GetPrinterLoad dereference it, so they throw before Init has run.
        /// </summary>
        private JCSystemDB _db;
        /// <summary>
        /// Set either by Create(productInfo) or by Init; only an instance Init creates itself goes
        /// through BeginInit, EndFirstCheck and EndInit there.
        /// </summary>
        private IProductInfo _productInfo;
        private IPathTranslate _pathTranslator;
        private IInterop _interop;
        private ICPSystemDefaults _defaults;
        private IJCUpdatesCollector _updatesCollector;
        private JCPools _pools;
        private IJobTreeAccessor _jobTreeAccessor;
        private IDbInfoCache _dbInfoCache;
        private IFrameCache _frameCache;
        private IEntityCache<SpotColor> _spotColors;
        private IEntityCache<IWorkflow> _workflows;
        private IEntityCache<INestingTemplate> _nestingTemplates;
        private IEntityCache<PaperSizeSettings> _paperSizeSettings;
        private IEntityCache<PrinterTypeSettings> _printerTypeSettings;
        private ISpotSetTool _spotSetTool;
        private ISmartHotfolderRuleSetApplier _smartHotfolderRuleSetApplier;
        private IJobOpenColorService _openColorService;
        private INestingJobPool<JobNestingInformation> _nestingJobPool;

        /// <summary>
        /// Private so instances come only from Create; all fields start null.
        /// </summary>
        private JCSystem()
        {
        }

        public static IJCSystem Create()
        {
            return new JCSystem();
        }

        /// <summary>
        /// The given product info is used as it is, and Init skips the begin, first-check and end
        /// steps for it.
        /// </summary>
        public static IJCSystem Create(IProductInfo productInfo)
        {
            return new JCSystem { _productInfo = productInfo };
        }

        /// <summary>
        /// Cleans up a system made by Create; null is ignored.
        /// </summary>
        public static void Release(IJCSystem jcSystem)
        {
            if (jcSystem != null)
            {
                jcSystem.CleanUp();
            }
        }

        /// <summary>
        /// Returns true only if no step throws, an own product info passes its first check, and the
        /// collector's Start returns true. An exception is traced and gives false, but fields
        /// already assigned stay set, so CleanUp still releases what was built.
        /// </summary>
        public bool Init()
        {
            try
            {
                _db = new JCSystemDB();
                // Derived from the database's connection string, which is why _db must exist
                // first.
                _pathTranslator = DbLightExternalPortal.GetPathTranslator(_db.ConnectionString);
                _interop = new CPInterop.Interop();
                _jobTreeAccessor = JobTreeAccessorFactory.CreateJobTreeAccessor();
                _dbInfoCache = _db.Entities.DbInfo.CreateDbInfoCache;

                // the licence checks of an own product info stay in force: a failed check ends Init
                ProductInfo ownProductInfo = _productInfo == null ? new ProductInfo() : null;
                // The own instance is begun and stored before CPSystemDefaults is built, so the
                // defaults always receive a non-null product info.
                if (ownProductInfo != null)
                {
                    ownProductInfo.BeginInit(false);
                    _productInfo = ownProductInfo;
                }
                _defaults = new CPSystemDefaults(_db, _pathTranslator, _productInfo);

                // The collector must exist before JCPools, which takes it in its constructor, but
                // it is started only at the end, after every cache exists.
                _updatesCollector = DbUpdateLibFactory.CreateJCUpdatesCollector();
                _pools = new JCPools(_updatesCollector);
                _pools.Init(_db, _productInfo, _defaults, _interop);
                // EndFirstCheck comes after pool setup, so the pools are built between BeginInit
                // and the check. If the check fails, Init returns false without EndInit, and the
                // pools stay allocated until CleanUp.
                if (ownProductInfo != null)
                {
                    if (!ownProductInfo.EndFirstCheck())
                    {
                        return false;
                    }
                    ownProductInfo.EndInit();
                }

                _frameCache = EntityCacheFactory.CreateFrameCache(_db.DBGUI, _jobTreeAccessor);
                // Reads _pools.CaliContainers, so the caches must come after _pools.Init.
                _spotColors = EntityCacheFactory.CreateSpotColorCache(_db.DBCommon, _pools.CaliContainers);
                _workflows = EntityCacheFactory.CreateWorkflowCacheWithoutValidation(_db.DBCommon);
                _nestingTemplates = EntityCacheFactory.CreateNestingTemplateCache(_db.Entities.NestingTemplate);
                _paperSizeSettings = EntityCacheFactory.CreatePaperSizeSettingsCache(_db.DBGUI);
                _printerTypeSettings = EntityCacheFactory.CreatePrinterTypeSettingsCache(_db.DBGUI);

                _spotSetTool = CPToolsPoolsFactory.CreateSpotSetTool(_db.GetInstalationPath(), _pools.SpotDb3Connector, _defaults);
                // Fills the tool from the pool's spot colors, so it relies on initialized pools as
                // well.
                _spotSetTool.LoadCache(_pools.SpotColorPool);
                _smartHotfolderRuleSetApplier = CPToolsPoolsFactory.CreateSmartHotfolderRuleSetApplier(_db.DBCommon);

                // Receives this system, with every earlier field already assigned.
                _nestingJobPool = new NestingJobPool(this);

                return _updatesCollector.Start();
            }
            catch (Exception ex)
            {
                Trace(ex, "JCSystem.Init");
                return false;
            }
        }

        /// <summary>
        /// Stopping the collector first keeps updates from arriving while the pools and the
        /// database are torn down. Each step is null-guarded, so CleanUp also works after a partial
        /// or skipped Init.
        /// </summary>
        public void CleanUp()
        {
            if (_updatesCollector != null)
            {
                _updatesCollector.Stop();
            }
            if (_pools != null)
            {
                _pools.CleanUp();
            }
            if (_db != null)
            {
                _db.CleanUp();
            }
        }

        /// <summary>
        /// Goes through the DbGUI property, so the result and the load value both come from
        /// _db.DBGUI.
        /// </summary>
        public bool GetPrinterLoad(Guid currPrinterID, bool withRip, out double currPrinterLoad)
        {
            return DbGUI.GetPrinterLoad(currPrinterID, withRip, out currPrinterLoad);
        }

        #region IJCSystem

        public ISmartHotfolderRuleSetApplier SmartHotfolderRuleSetApplier
        {
            get { return _smartHotfolderRuleSetApplier; }
        }

        public string InstallPath
        {
            // Asks the database on every read instead of caching the path.
            get { return _db.GetInstalationPath(); }
        }

        public ICPDatabase Db
        {
            get { return _db; }
        }

        public IDbCommon DbCommon
        {
            get { return _db.DBCommon; }
        }

        public IDbGUI DbGUI
        {
            get { return _db.DBGUI; }
        }

        public IJobTreeAccessor JobTreeAccessor
        {
            get { return _jobTreeAccessor; }
        }

        public IDbInfoCache DbInfoCache
        {
            get { return _dbInfoCache; }
        }

        public IFrameCache FrameCache
        {
            get { return _frameCache; }
        }

        public INestingJobPool<JobNestingInformation> NestingJobPool
        {
            get { return _nestingJobPool; }
        }

        public IJCPools Pools
        {
            get { return _pools; }
        }

        public ICPSystemDefaults SystemDefaults
        {
            get { return _defaults; }
        }

        public IInterop Interop
        {
            get { return _interop; }
        }

        public IJCUpdatesCollector UpdatesCollector
        {
            get { return _updatesCollector; }
        }

        public IEntityCache<SpotColor> SpotColors
        {
            get { return _spotColors; }
        }

        public IEntityCache<IWorkflow> Workflows
        {
            get { return _workflows; }
        }

        public IEntityCache<INestingTemplate> NestingTemplates
        {
            get { return _nestingTemplates; }
        }

        public IEntityCache<PaperSizeSettings> PaperSizeSettings
        {
            get { return _paperSizeSettings; }
        }

        public IEntityCache<PrinterTypeSettings> PrinterTypeSettings
        {
            get { return _printerTypeSettings; }
        }

        #endregion

        #region IWorkflowSystem

        public ISpotSetTool SpotSetTool
        {
            get { return _spotSetTool; }
        }

        /// <summary>
        /// Returns the same object as Db, exposed under the workflow interface.
        /// </summary>
        public ICPDatabase SystemDB
        {
            get { return _db; }
        }

        /// <summary>
        /// The same _pools instance as Pools, seen through a different interface.
        /// </summary>
        public IWorkflowPools WorkflowPools
        {
            get { return _pools; }
        }

        public IJobOpenColorService OpenColorService
        {
            // Created on the first read from this system and the current defaults, then the same
            // instance is returned every time. A read before Init therefore passes null defaults.
            get
            {
                if (_openColorService == null)
                {
                    _openColorService = new OpenColorJobManagerService(this, _defaults);
                }
                return _openColorService;
            }
        }

        public IProductInfo ProductInfo
        {
            // Either the instance passed to Create or the one Init made; null until one of them
            // sets it.
            get { return _productInfo; }
        }

        public IPathTranslate PathTranslator
        {
            get { return _pathTranslator; }
        }

        #endregion
    }
}
