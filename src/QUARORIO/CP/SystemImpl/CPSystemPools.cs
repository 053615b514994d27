/*
 * Builds every pool of the system in one Init call and serves them through properties. Init must
 * run before any property is read: the constructor only stores the interop object, and the guarded
 * getters throw NullReferenceException while their field is null. Init builds pools in dependency
 * order: units, info table and paper, then calibration containers and printer-paper data, printer
 * types, printers, and from them standards and spot colors. A failed info-table or ink-pool
 * initialisation throws, leaving every later pool unset. ChartsRepository relies on the system
 * object Init stores.
 */
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using System;
using System.Collections.Generic;
using QUARORIO.Selection;
using QUARORIO.CP.Printer;
using QUARORIO.CP.CaliContainers;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Layers;
using QUARORIO.CPTypes.System;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.Caching.Interfaces;
using CPTools.Pools;
using CPTools.Pools.Pools;
using QUARORIO.CP.Standard;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.ScreenSets;
using QUARORIO.Db;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Db.Entities;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.CP.SystemImpl
{
    /// <summary>
    /// One object implements several pool interfaces, so callers holding any of them reach the same
    /// pool instances.
    /// </summary>
    public class CPSystemPools : ICPSystemPools, IWorkflowPools, IMainPools, IUnits,IPrinterPaperPools
    {
        /// <summary>
        /// The interop object goes to the printer-type environment, the Db3 connector, screen sets
        /// and patterns.
        /// </summary>
        private IInterop _interop;

        private IPrinterTypePool _printerTypePool;
        private IPrinterPool _printerPool;
        private IStandardPool _standardPool;
        private IUnitPool _unitPool;
        private IPaperPool _paperPool;
        private IStripPool _stripPool;
        private ICaliContainerPool _caliContainerPool;
        private ISelectionPool _selectionPool;
        private IJobTemplatePool _jobTemplatePool;
        private IMeasurementDevicePool _devicePool;
        private IPrinterPaperPool _printerPaperPool;
        private IScreenSetPool _screenSetPool;
        private IHotfolderPool _hotfolderPool;
        private IWorkflowPool _workflowPool;
        private IPatternPool _patternPool;
        private INestingTemplatePool _nestingTemplPool;
        private IFilterTemplatePool _filterTemplPool;
        private IPPDPool _PPDPool;
        private ISpotColorPool _spotColorPool;
        private IInkPool _inkPool;
        private IPrinterCalibrationPool _printerCalibrationPool;

        private ICPSystem _system;
        private IEntityConversionPool _entityConversionPool;
        private IRemoteSitePool _remoteSitePool;
        private IRuleSetTemplatePool _ruleSetTemplatePool;
        private IInfoTablePool _infoTablePool;
        private IDb3Connector _db3Connector;
        

        /// <summary>
        /// These are public delegate fields, not events. Init invokes whatever is attached
        /// synchronously, with this object as sender and EventArgs.Empty.
        /// </summary>
        public EventHandler CompleteProductInfoFirstCheck;
        public EventHandler CompleteProductInfoInit;

        public CPSystemPools(IInterop interop)
        {
            _interop = interop;
        }

        /// <summary>
        /// checkPrinterLic is used only by the PrinterPool constructor, and
        /// prematurePrinterTypePoolInitializer only by the PrinterTypePool constructor. Calling
        /// Init again rebuilds every pool and adds one more paper-type subscription.
        /// </summary>
        public void Init(ICPSystem system,
                         bool checkPrinterLic,
                         global::CPTools.Pools.Pools.PrinterTypePoolInitializerFrontend prematurePrinterTypePoolInitializer)
        {
     


            _system = system;
            // Units are built first because paper, printer types and printers all take the unit
            // pool.
            _unitPool = new UnitPool(system.SystemDB, system.SystemDefaults);


            // Each OperationProgress trace marks the start of a step, with the localised step text
            // appended directly after the prefix.
            Trace.WriteLine($"OperationProgress{QUARORIO.Localized.Resources.Properties.Resources.OperationProgress_CreatePaperPool}");

            _infoTablePool = new InfoTablePool(system.SystemDB.DBCommon, system.UpdatesCollector);
            // The info table is the first step that can fail. Its error becomes a plain Exception
            // carrying the user message, and nothing after this point is built.
            IQuarorioResult result = _infoTablePool.Init();
            if (!result.Succeeded)
            {
                throw new Exception(result.UserMessage);
            }

            //create paperPool
            _paperPool = new PaperPool(system.SystemDB, _unitPool,
                                       system.SystemDefaults.DefaultUnit);
            // A paper type changed in the database, also from outside the program, is read again.
            system.UpdatesCollector.UpdatesPaperTypeEvent += UpdatesCollector_UpdatesPaperTypeEvent;

            //load calicontainer before all
            Trace.WriteLine($"OperationProgress{QUARORIO.Localized.Resources.Properties.Resources.OperationProgress_CreateCaliContainers}");
            // Calibration containers are built before printer types, printers, standards and spot
            // colors, all of which receive this pool.
            _caliContainerPool = new CaliContainerPool(system.SystemDB);


            //load printer-paper-pool and prepare paper-pool with printer-settings
            Trace.WriteLine($"OperationProgress{QUARORIO.Localized.Resources.Properties.Resources.OperationProgress_CreatePrintersPaper}");
            // The printer-paper pool is set up in two stages: PreInit now with only the paper
            // pool, and Init further down once printer types exist. It reaches _printerPaperPool
            // only after Init, so the unguarded PrinterPaperPool property returns null until then.
            var printerPaperPool = new PrinterPaperPool(system.SystemDB);
            printerPaperPool.PreInit(_paperPool);


            //load calibrations for printers
            Trace.WriteLine($"OperationProgress{QUARORIO.Localized.Resources.Properties.Resources.OperationProgress_CreatePrintersCalibrations}");
            // Printer calibrations are loaded before printer types and later handed to the printer
            // environment. This pool also follows the update collector.
            _printerCalibrationPool = new PrinterCalibrationPool(system.SystemDB, system.UpdatesCollector);


            //load types - depend on contol-ref container and Paper&Strip
            Trace.WriteLine($"OperationProgress{QUARORIO.Localized.Resources.Properties.Resources.OperationProgress_CreatePrinterTypes}");
            // The printer-type environment is built with UninitializedProductInfo, while the
            // printer environment further down uses ProductInfo.
            var printerTypePoolEnvironment = new PrinterTypePoolEnvironment(system.SystemDB, system.UninitializedProductInfo, _unitPool);
            printerTypePoolEnvironment.PaperPool = _paperPool;
            printerTypePoolEnvironment.PrinterPaperPool = printerPaperPool;
            printerTypePoolEnvironment.CaliContainerPool = _caliContainerPool;
            printerTypePoolEnvironment.Interop = _interop;

            // Both handlers run after the printer-type environment is assembled and before
            // PrinterTypePool is constructed from it, the first-check handler first. With no
            // handler attached, each step is skipped.
            if (CompleteProductInfoFirstCheck != null)
            {
                CompleteProductInfoFirstCheck(this, EventArgs.Empty);
            }

            if (CompleteProductInfoInit != null)
            {
                CompleteProductInfoInit(this, EventArgs.Empty);
            }

            _printerTypePool = new PrinterTypePool(printerTypePoolEnvironment, prematurePrinterTypePoolInitializer);

            //load printer-paper-relation - depend on Paper&Strip&Printer
            Trace.WriteLine($"OperationProgress{QUARORIO.Localized.Resources.Properties.Resources.OperationProgress_InitPrintersPaperPool}");
            // In the second stage, the printer-paper pool receives both the paper pool and the
            // constructed printer types.
            printerPaperPool.Init(_paperPool, _printerTypePool);
            _printerPaperPool = printerPaperPool;

            //load connection to dynamic paper on printer.
            Trace.WriteLine($"OperationProgress{QUARORIO.Localized.Resources.Properties.Resources.OperationProgress_InitDynamicPaperPrintModes}");
           

            Trace.WriteLine($"OperationProgress{QUARORIO.Localized.Resources.Properties.Resources.OperationProgress_CreatePrinters}");
            // The printer environment receives ProductInfo, the update collector and every pool
            // built so far except the info table.
            var PrinterPoolEnvironment = new CPPrinterPoolEnvironment(system.SystemDB, 
                                                                      system.ProductInfo, 
                                                                      system.SystemDefaults,
                                                                      _unitPool);
            PrinterPoolEnvironment.PaperPool = _paperPool;
            PrinterPoolEnvironment.CaliContainerPool = _caliContainerPool;
            PrinterPoolEnvironment.PrinterTypePool = _printerTypePool;
            PrinterPoolEnvironment.PrinterPaperPool = _printerPaperPool;
            PrinterPoolEnvironment.UpdatesCollector = system.UpdatesCollector;
            PrinterPoolEnvironment.PrinterCalibrationPool = _printerCalibrationPool;

            _printerPool = new PrinterPool(PrinterPoolEnvironment, checkPrinterLic,
                                           system.LabelsTool, true);

            Trace.WriteLine($"OperationProgress{QUARORIO.Localized.Resources.Properties.Resources.OperationProgress_CreateStandards}");
            // Standards take calibration containers and the printer pool, so they can only follow
            // PrinterPool.
            var standardPoolEnvironment = new StandardPoolEnvironment(system.SystemDB, _caliContainerPool, _printerPool);

            _standardPool = new StandardPool(standardPoolEnvironment);

            
            _stripPool = new StripPool(system.SystemDB);

            _selectionPool = new SelectionPool();
            _jobTemplatePool = new JobTemplatePool(system.SystemDB, system.SystemDefaults, system.PathTranslator);
            _devicePool = CPToolsPoolsFactory.CreateMeasurementDevicePool(system.SystemDB);


            Trace.WriteLine($"OperationProgress{QUARORIO.Localized.Resources.Properties.Resources.OperationProgress_CreateSpotColors}");
            // Spot colors take paper, printers, printer types and calibration containers, plus
            // ProductInfo and the update collector.
            var spotColorPoolEnvironment = new SpotColorPoolEnvironment(system.SystemDB, system.ProductInfo, system.UpdatesCollector);
            spotColorPoolEnvironment.CaliContainerPool = _caliContainerPool;
            spotColorPoolEnvironment.PaperPool = _paperPool;
            spotColorPoolEnvironment.PrinterPool = _printerPool;
            spotColorPoolEnvironment.PrinterTypePool = _printerTypePool;

            _spotColorPool = new SpotColorPool(spotColorPoolEnvironment);

            // The Db3 connector is made from the interop object alone and is exposed as
            // SpotDb3Connector.
            _db3Connector = DbLightExternalPortal.CreateDb3Connector(_interop);

            Trace.WriteLine($"OperationProgress{QUARORIO.Localized.Resources.Properties.Resources.OperationProgress_InitScreenSets}");
            _screenSetPool = new ScreenSetPool(system, _interop);

            //HotfolderPool
            Trace.WriteLine($"OperationProgress{QUARORIO.Localized.Resources.Properties.Resources.OperationProgress_InitHotfolders}");
            // SystemDefaults must be a CPSystemDefaults; otherwise the as cast yields null and the
            // call throws NullReferenceException.
            string hotfolderReferenceXml = (system.SystemDefaults as CPSystemDefaults).LoadHotfolderReferenceXml();

            HotfolderPool hotfolderPool = new HotfolderPool(system.SystemDB, system.UpdatesCollector,
                                                            system.WorkflowManager, hotfolderReferenceXml);

            //WorkflowPool
            Trace.WriteLine($"OperationProgress{QUARORIO.Localized.Resources.Properties.Resources.OperationProgress_InitWorkflows}");
            // Hotfolders and workflows are wired crosswise: the workflow pool is created first,
            // the hotfolder pool is initialised with it, and only then is the workflow pool itself
            // initialised. _hotfolderPool is set between those two steps.
            WorkflowPool wPool = new WorkflowPool(system);
            _workflowPool = wPool;

            Trace.WriteLine($"OperationProgress{QUARORIO.Localized.Resources.Properties.Resources.OperationProgress_InitPatterns}");
            hotfolderPool.Init(_workflowPool);
            _hotfolderPool = hotfolderPool;
            wPool.Init();

            // Patterns, nesting templates, filter templates and PPDs take the whole system object
            // rather than single pools.
            _patternPool = new PatternPool(system, _interop);

            _nestingTemplPool = new NestingTemplatePool(system);
            _filterTemplPool = new FilterTemplatePool(system);
            _PPDPool = new PPDPool(system);

            _inkPool = new InkPool();
            // An ink-pool failure is handled like the info table's. At this point the earlier
            // pools already exist, but printer connections, entity conversion, remote sites and
            // rule set templates are not set up.
            result = _inkPool.Init();
            if (!result.Succeeded)
            {
                throw new Exception(result.UserMessage);
            }

            Trace.WriteLine($"OperationProgress{QUARORIO.Localized.Resources.Properties.Resources.OperationProgress_InitPrinterConnections}");
            // Printer connections are initialised only once all the pools above, ink included, are
            // in place.
            _printerPool.InitPrinterConnections();

            _entityConversionPool = new EntityConversionPool(system.SystemDB);

            //remotesites
            _remoteSitePool = new RemoteSitePool(system.SystemDB.DBCommon);

            //ruleset templates
            _ruleSetTemplatePool = new RuleSetTemplatePool();
        }

        /// <summary>
        /// Reads the paper pool again.
        /// </summary>
        void UpdatesCollector_UpdatesPaperTypeEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // Both arguments are ignored: any paper-type update, full or partial, reloads the
            // whole paper pool.
            _paperPool.UpdatePaperPool();
        }

        public IPrinterTypePool PrinterTypePool
        {
            get
            {
                // Each guarded getter throws NullReferenceException while its field is null, that
                // is before Init reaches that pool or after Init threw earlier. Once the field is
                // set, every read returns the same instance.
                if (_printerTypePool == null)
                {
                    throw new NullReferenceException();
                }

                return _printerTypePool;
            }
        }

        public IPrinterPool PrinterPool
        {
            get
            {
                if (_printerPool == null)
                {
                    throw new NullReferenceException();
                }

                return _printerPool;
            }
        }

        public IStandardPool StdPool
        {
            get
            {
                if (_standardPool == null)
                {
                    throw new NullReferenceException();
                }

                return _standardPool;
            }
        }

        public ISpotColorPool SpotColorPool
        {
            get
            {
                if (_spotColorPool == null)
                {
                    throw new NullReferenceException();
                }

                return _spotColorPool;
            }
        }

        public IInkPool InkPool
        {
            get
            {
                if (_inkPool == null)
                {
                    throw new NullReferenceException();
                }

                return _inkPool;
            }
        }

        public ICaliContainerPool CaliContainers
        {
            get
            {
                if (_caliContainerPool == null)
                {
                    throw new NullReferenceException();
                }

                return _caliContainerPool;
            }
        }

        public IPaperPool PaperPool
        {
            get
            {
                if (_paperPool == null)
                {
                    throw new NullReferenceException();
                }

                return _paperPool;
            }
        }

        public IUnitPool Units
        {
            get
            {
                if (_unitPool == null)
                {
                    throw new NullReferenceException();
                }

                return _unitPool;
            }
        }

        public Dictionary<LengthUnit, Guid> UnitsDictionary
        {
            // Unlike Units, this has no null check; before Init, the call on _unitPool itself
            // throws NullReferenceException.
            get { return _unitPool.GetPoolDic(); }
        }

        public IHotfolderPool HotfolderPool
        {
            get
            {
                if (_hotfolderPool == null)
                {
                    throw new NullReferenceException();
                }

                return _hotfolderPool;
            }
        }

        public IWorkflowPool WorkflowPool
        {
            get
            {
                if (_workflowPool == null)
                {
                    throw new NullReferenceException();
                }

                return _workflowPool;
            }
        }

        public IPatternPool PatternPool
        {
            get
            {
                if (_patternPool == null)
                {
                    throw new NullReferenceException();
                }

                return _patternPool;
            }
        }

        public INestingTemplatePool NestingTemplatePool
        {
            get
            {
                if (_nestingTemplPool == null)
                {
                    throw new NullReferenceException();
                }

                return _nestingTemplPool;
            }
        }

        public IFilterTemplatePool FilterTemplatePool
        {
            get
            {
                if (_filterTemplPool == null)
                {
                    throw new NullReferenceException();
                }

                return _filterTemplPool;
            }
        }

        public IStripPool StripPool
        {
            get
            {
                if (_stripPool == null)
                {
                    throw new NullReferenceException();
                }

                return _stripPool;
            }
        }

        public ISelectionPool SelectionPool
        {
            get
            {
                if (_selectionPool == null)
                {
                    throw new NullReferenceException();
                }

                return _selectionPool;
            }
        }

        public IJobTemplatePool JobTemplatePool
        {
            get
            {
                if (_jobTemplatePool == null)
                {
                    throw new NullReferenceException();
                }

                return _jobTemplatePool;
            }
        }

        public IMeasurementDevicePool MeasurementDevicePool
        {
            get
            {
                if (_devicePool == null)
                {
                    throw new NullReferenceException();
                }

                return _devicePool;
            }
        }

        public IPrinterPaperPool PrinterPaperPool
        {
            // There is no null check here, so this returns null until Init has finished the
            // printer-paper Init step.
            get { return _printerPaperPool; }
        }

        public IDb3Connector SpotDb3Connector
        {
            get
            {
                if (_db3Connector == null)
                {
                    throw new NullReferenceException();
                }

                return _db3Connector; 
            }
        }

        public IScreenSetPool ScreenSetPool
        {
            get
            {
                if (_screenSetPool == null)
                {
                    throw new NullReferenceException();
                }

                return _screenSetPool;
            }
        }

        public IPPDPool PPDPool
        {
            get
            {
                if (_PPDPool == null)
                {
                    throw new NullReferenceException();
                }

                return _PPDPool;
            }
        }

        public IPrinterCalibrationPool PrinterCalibrationPool
        {
            get
            {
                if (_printerCalibrationPool == null)
                {
                    throw new NullReferenceException();
                }

                return _printerCalibrationPool;
            }
        }

        public IEntityConversionPool EntityConversionPool
        {
            get
            {
                if (_entityConversionPool == null)
                {
                    throw new NullReferenceException();
                }

                return _entityConversionPool;
            }
        }

        public IRemoteSitePool RemoteSitePool
        {
            get
            {
                if (_remoteSitePool == null)
                {
                    throw new NullReferenceException();
                }

                return _remoteSitePool;
            }
        }

        public IRuleSetTemplatePool RuleSetTemplatePool
        {
            get
            {
                if (_ruleSetTemplatePool == null)
                {
                    throw new NullReferenceException();
                }

                return _ruleSetTemplatePool;
            }
        }

        public IInfoTablePool InfoTablePool
        {
            get
            {
                if (_infoTablePool == null)
                {
                    throw new NullReferenceException();
                }

                return _infoTablePool;
            }
        }

        public IChartsRepository ChartsRepository
        {
            get
            {
                // The repository is built anew on each read: the "*FileSystem*" placeholder is
                // translated to an absolute directory through the system's PathTranslator and
                // passed to DbLightExternalPortal. The returned path type is not used. Reading
                // this before Init fails because _system is still null.
                string cpInstallDir = string.Empty;
                PathType enumType = default(PathType);
                _system.PathTranslator.TranslateToAbsolutePath("*FileSystem*", ref cpInstallDir, ref enumType);
                return DbLightExternalPortal.GetChartsRepository(cpInstallDir);
            }
        }

        public QUARORIO.MeasureStep.ChartRepository.RepositoryRoot CaliWizardCharts
        {
            get
            {
                // Each read loads the external file identified by the fixed Guid, deserialises it
                // into a fresh RepositoryRoot and normalises it, so callers get a new object every
                // time and changes to one copy are not shared.
                StreamReader sr = new StreamReader(CPToolsPoolsFactory.ReadExternalFile(new Guid("{F5C80A6B-8BEF-47a4-8277-61B51E9D5846}")));
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(QUARORIO.MeasureStep.ChartRepository.RepositoryRoot));
                QUARORIO.MeasureStep.ChartRepository.RepositoryRoot repoRoot = (QUARORIO.MeasureStep.ChartRepository.RepositoryRoot)xmlSerializer.Deserialize(sr);
                repoRoot.Normalize(repoRoot);
                return repoRoot;
            }
        }
    }
}
