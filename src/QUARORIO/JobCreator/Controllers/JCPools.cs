/*
 * Builds and owns the data pools the job creator works with, all backed by one database object,
 * and keeps them current when update notifications arrive. Init constructs the pools in dependency
 * order and wires shared instances into the environment objects of the pools built after them.
 * Those shared instances are the units, paper, printer type, printer paper, calibration container
 * and printer pools. It then flags uncalibrated printers and subscribes handlers to the updates
 * collector. The read-only properties hand out the instances created by Init and are null before
 * it runs. Each handler refreshes the pools touched by one kind of change, and CleanUp detaches
 * the handlers and disposes the printer type initializer.
 */
using System;

using QUARORIO.JobCreator.Interfaces;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Layers;
using QUARORIO.CPTypes.System;

using QUARORIO.CPTypes.JobTemplate;
using QUARORIO.CPTypes.ProductInfo;

using QUARORIO.CPInterop;
using QUARORIO.CP.SystemImpl;
using QUARORIO.CP.Printer;

using CPTools.Pools.Pools;
using CPTools.Pools;

using QUARORIO.Db;
using QUARORIO.Util.Interfaces;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Standard;
using QUARORIO.CP.SpotColors;

namespace QUARORIO.JobCreator.Controllers
{
    internal class JCPools : IJCPools
    {
        IDbGUI _dbGui;

        IStandardPool _standardPool;
        ICaliContainerPool _caliContainerPool;
        IPrinterTypePool _printerTypePool;
        PrinterTypePoolInitializerFrontend _printerTypePoolInitializer;
        IPrinterPool _printerPool;
        IPrinterPaperPool _printerPaperPool;
        IStripPool _stripPool;
        IMeasurementDevicePool _measureDevicePool;
        IPaperPool _paperPool;
        IJobTemplatePool _jobTemplatePool;
        IUnitPool _unitPool;
        IJCUpdatesCollector _updatesCollector;
        IDb3Connector _spotDb3Connector;
        IPrinterCalibrationPool _printerCalibrationPool;
        IInkPool _inkPool;
        ISpotColorPool _spotColorPool;

        private IRemoteSitePool _remoteSitePool;
        private IChartsRepository _chartsRepository;

        /// <summary>
        /// Only the collector is stored here, and no pool exists until Init runs. The collector may
        /// be null, and both Init and CleanUp check for that before touching its events.
        /// </summary>
        public JCPools(IJCUpdatesCollector updatesCollector)
        {
            _updatesCollector = updatesCollector;
        }

        /// <summary>
        /// Call this once before reading any property. If the ink pool fails to initialize, it
        /// throws with that result's user message. The spot color pool then stays null, the
        /// calibration sync does not run, and no update handlers are attached.
        /// </summary>
        public void Init(ICPDatabase db, IProductInfo info, ICPSystemDefaults defaults, IInterop interop)
        {
            string path = string.Empty;
            PathType t = PathType.Invalid;
            // The translator fills path and t through ref arguments. The resulting path is what
            // the charts repository is created with.
            DbLightExternalPortal.GetPathTranslator(new QUARORIO.CPTypes.DB.QUARORIOConnectString()).TranslateToAbsolutePath("*FileSystem*", ref path, ref t);

            _dbGui = db.DBGUI;
            _unitPool = new UnitPool(db, defaults);

            _chartsRepository = DbLightExternalPortal.GetChartsRepository(path);
            _remoteSitePool = new RemoteSitePool((QUARORIO.Db.IDbCommon)db.DBCommon);

            _caliContainerPool = new CaliContainerPool(db);

            // This is kept as a concrete local because its Init needs the printer type pool, which
            // does not exist yet. It is stored in the field only after that Init call.
            PrinterPaperPool printerPaperPool = new PrinterPaperPool(db);

            _stripPool = new StripPool(db);
            _measureDevicePool = CPToolsPoolsFactory.CreateMeasurementDevicePool(db);
            // The paper pool takes the unit pool and the default unit, so the unit pool must be
            // created first.
            _paperPool = new PaperPool(db, _unitPool, defaults.DefaultUnit);
            _jobTemplatePool = new JobTemplatePool(db, defaults, DbLightExternalPortal.GetPathTranslator(new QUARORIO.CPTypes.DB.QUARORIOConnectString()));

            _spotDb3Connector = DbLightExternalPortal.CreateDb3Connector(interop);

            _printerCalibrationPool = new PrinterCalibrationPool(db, null);

            #region Printers
            // The printer type environment receives the printer paper pool instance before that
            // pool's own Init has run.
            PrinterTypePoolEnvironment printerTypePoolEnvironment = new PrinterTypePoolEnvironment(db, info, _unitPool);
            printerTypePoolEnvironment.PaperPool = _paperPool;
            printerTypePoolEnvironment.PrinterPaperPool = printerPaperPool;
            printerTypePoolEnvironment.Interop = interop;
            _printerTypePoolInitializer = new PrinterTypePoolInitializerFrontend(db, info);
            _printerTypePool = new PrinterTypePool(printerTypePoolEnvironment, _printerTypePoolInitializer);

            // init PrinterPaperPoll
            printerPaperPool.Init(_paperPool, _printerTypePool);
            _printerPaperPool = printerPaperPool;

            // Init printers
            // caliContainerPool needs to be initialized before printerPool or else returns no Controllers for computecalitimes
            PrinterPoolEnvironment printerPoolEnvironment = new PrinterPoolEnvironment(db, info, defaults, _unitPool);
            printerPoolEnvironment.PaperPool = _paperPool;
            printerPoolEnvironment.CaliContainerPool = _caliContainerPool;
            printerPoolEnvironment.PrinterTypePool = _printerTypePool;
            printerPoolEnvironment.PrinterPaperPool = _printerPaperPool;
            printerPoolEnvironment.PrinterCalibrationPool = _printerCalibrationPool;
            _printerPool = new PrinterPool(printerPoolEnvironment, false, null, false);
            #endregion //Printers

            // init standards pool
            StandardPoolEnvironment standardPoolEnvironment = new StandardPoolEnvironment(db, _caliContainerPool, _printerPool);
            // The standard pool depends on both the calibration container pool and the printer
            // pool, so it is built after them.
            _standardPool = new StandardPool(standardPoolEnvironment);

            _inkPool = new InkPool();
            IQuarorioResult result = _inkPool.Init();
            if (!result.Succeeded)
            {
                throw new Exception(result.UserMessage);
            }

            // The spot color pool is built last among the pools because its environment references
            // four of the pools created above as well as the updates collector.
            SpotColorPoolEnvironment spotColorPoolEnvironment = new SpotColorPoolEnvironment(db, info, _updatesCollector);
            spotColorPoolEnvironment.CaliContainerPool = _caliContainerPool;
            spotColorPoolEnvironment.PaperPool = _paperPool;
            spotColorPoolEnvironment.PrinterPool = _printerPool;
            spotColorPoolEnvironment.PrinterTypePool = _printerTypePool;
            _spotColorPool = new SpotColorPool(spotColorPoolEnvironment, true);

            // The sync runs once the printer pool exists and before any handler is attached, so
            // printers start out flagged correctly.
            SyncNeedsCaliWithHasValidCaliAtThisTime();

            if (_updatesCollector != null)
            {
                _updatesCollector.UpdatesPrinterEvent += new UpdatesDelegate(_updatesCollector_UpdatesPrinterEvent);
                _updatesCollector.UpdatesStandardEvent += new UpdatesDelegate(_updatesCollector_UpdatesStandardEvent);
                _updatesCollector.UpdatesStandardDetailsEvent += new UpdatesDelegate(_updatesCollector_UpdatesStandardEvent); //aditional delegate to trigger _updatesCollector_UpdatesStandardEvent when STANDARD DETAILS updates event is triggered
                _updatesCollector.UpdatesStripEvent += new UpdatesDelegate(_updatesCollector_UpdatesStripEvent);
                _updatesCollector.UpdatesPrinterCaliEvent += new UpdatesDelegate(_updatesCollector_UpdatesPrinterCaliEvent);
                _updatesCollector.UpdatesRemoteSiteEvent += new UpdatesDelegate(_updatesCollector_UpdatesRemoteSiteEvent);
            }
        }

        /// <summary>
        /// Removal works with fresh delegate instances because delegate equality compares target
        /// and method. The standard handler is removed twice to match its two subscriptions.
        /// </summary>
        public void CleanUp()
        {
            if (_printerTypePoolInitializer != null)
            {
                _printerTypePoolInitializer.Dispose();
            }

            if (_updatesCollector != null)
            {
                _updatesCollector.UpdatesPrinterEvent -= new UpdatesDelegate(_updatesCollector_UpdatesPrinterEvent);
                _updatesCollector.UpdatesStandardEvent -= new UpdatesDelegate(_updatesCollector_UpdatesStandardEvent);
                _updatesCollector.UpdatesStandardDetailsEvent -= new UpdatesDelegate(_updatesCollector_UpdatesStandardEvent);
                _updatesCollector.UpdatesStripEvent -= new UpdatesDelegate(_updatesCollector_UpdatesStripEvent);
                _updatesCollector.UpdatesPrinterCaliEvent -= new UpdatesDelegate(_updatesCollector_UpdatesPrinterCaliEvent);
                _updatesCollector.UpdatesRemoteSiteEvent -= new UpdatesDelegate(_updatesCollector_UpdatesRemoteSiteEvent);
            }
        }

        #region IJCPools Members

        public IStandardPool StdPool
        {
            get { return _standardPool; }
        }

        public ICaliContainerPool CaliContainers
        {
            get { return _caliContainerPool; }
        }

        public IPrinterTypePool PrinterTypePool
        {
            get { return _printerTypePool; }
        }

        public IPrinterPool PrinterPool
        {
            get { return _printerPool; }
        }

        public IStripPool StripPool
        {
            get { return _stripPool; }
        }

        public IMeasurementDevicePool MeasurementDevicePool
        {
            get { return _measureDevicePool; }
        }

        public IPaperPool PaperPool
        {
            get { return _paperPool; }
        }

        public IJobTemplatePool JobTemplatePool
        {
            get { return _jobTemplatePool; }
        }

        public IUnitPool Units
        {
            get { return _unitPool; }
        }

        public IPrinterPaperPool PrinterPaperPool
        {
            get { return _printerPaperPool; }
        }

        public IDb3Connector SpotDb3Connector
        {
            get { return _spotDb3Connector; }
        }

        public IPrinterCalibrationPool PrinterCalibrationPool
        {
            get { return _printerCalibrationPool; }
        }

        public IInkPool InkPool
        {
            get { return _inkPool; }
        }

        public ISpotColorPool SpotColorPool
        {
            get { return _spotColorPool; }
        }

        public IRemoteSitePool RemoteSitePool
        {
            get { return _remoteSitePool; }
        }

        public IChartsRepository ChartsRepository
        {
            get { return _chartsRepository; }
        }
        #endregion

        #region private functions
        /// <summary>
        /// Papers are updated first, then printers and the printer paper pool. The calibration sync
        /// runs last so it checks the refreshed printers.
        /// </summary>
        public void _updatesCollector_UpdatesPrinterEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            _paperPool.UpdatePaperPool(null);
            _printerPool.Refresh();
            _printerPaperPool.UpdatePrinterPaperPool();
            SyncNeedsCaliWithHasValidCaliAtThisTime();
        }

        /// <summary>
        /// This single handler serves both standard and standard-details events and refreshes the
        /// whole standard pool.
        /// </summary>
        public void _updatesCollector_UpdatesStandardEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            _standardPool.Refresh();
        }

        public void _updatesCollector_UpdatesStripEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            _stripPool.MakeStripCache();
        }

        /// <summary>
        /// Both calibration stores are updated before the sync, so HasCalibration is asked about
        /// each printer only after the new calibration data is loaded.
        /// </summary>
        public void _updatesCollector_UpdatesPrinterCaliEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            _caliContainerPool.UpdateCaliContainerPool();
            _printerCalibrationPool.Update();
            SyncNeedsCaliWithHasValidCaliAtThisTime();
        }

        /// <summary>
        /// The field is typed as the interface, but Init always assigns a RemoteSitePool, and the
        /// cast reaches its Refresh method.
        /// </summary>
        public void _updatesCollector_UpdatesRemoteSiteEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            ((RemoteSitePool) _remoteSitePool).Refresh();
        }

        /// <summary>
        /// The flag is only ever raised, never cleared. A printer gets NeedsCalibration set to true
        /// and written back with UpdatePrinterPoolOnly when it has no calibration in the pool, is
        /// not of the imposition proofer type, and is not already flagged. For example, take three
        /// printers: one calibrated, one uncalibrated and already flagged, and one uncalibrated and
        /// unflagged. Only the third is changed and written back. A null printer array does
        /// nothing.
        /// </summary>
        private void SyncNeedsCaliWithHasValidCaliAtThisTime()
        {
            PrinterBase[] printers = _printerPool.GetAllPrinters();
            if (printers != null)
            {
                foreach (PrinterBase printer in printers)
                {
                    if (!_printerPool.HasCalibration(printer) &&
                        printer.PrinterTypeID != QUARORIO.CPTypes.Interfaces.ImpositionProofer.ImpositionProoferConstants.ImpositionProoferTypeId)
                    {
                        if (printer.CurrentPrintmodeConfigurationForCaliset.NeedsCalibration == false)
                        {
                            printer.CurrentPrintmodeConfigurationForCaliset.NeedsCalibration = true;
                            _printerPool.UpdatePrinterPoolOnly(printer);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
