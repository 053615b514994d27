/*
 * Supplies hotfolder services with database and helper objects through IHfServiceSystem. Handles
 * passed into the constructor are returned as they are. WorkflowAccessor and HotfolderDb build a
 * new object on every read. The spot set tool, default scale option, unit ID, pools and rule set
 * applier are built on first use and then reused. Scale and unit defaults come from database info
 * entries and fall back to settings or millimetres. Two nested classes wrap the pools and the
 * installation path.
 */
using QUARORIO.BasicTools.Caches;
using QUARORIO.Caching;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.SystemImpl;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Util.Interfaces;
using QUARORIO.Workflow.Interfaces;
using QUARORIO.WorkflowStructure.Controllers;
using System;
using QUARORIO.CPInterop;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.SmartHotfolder;
using Settings = QUARORIO.Db.Properties.Settings;

namespace QUARORIO.Db {
    public class FilesCombinerEnvironment : IHfServiceSystem {
        private readonly IPathTranslate _pathTranslator;
        private readonly IDbCommon2 _db;
        private readonly ObjectPool2<IDb3Connector>.IHolder _db3ConnectorHolder;
        private readonly DbUnit _dbUnit;
        private readonly CPSystemDefaults _systemDefaults;
        private readonly IDbInfoCache _dbInfoCache;
        private readonly IDbReadonly _selector;
        private readonly IJobTreeAccessor _jobTreeAccessor;
        /// <summary>
        /// Static, so every environment instance shares one interop object, created when the type
        /// is first used.
        /// </summary>
        private static readonly IInterop _interop = new CPInterop.Interop();

        private ISpotSetTool _spotSetTool;
        /// <summary>
        /// Null means the value has not been computed yet; after the first read it holds the cached
        /// result.
        /// </summary>
        private ScaleOption?  _defaultScaleOption;
        private Guid?         _unitId;
        private readonly object _hfPoolsLock = new object();
        public IHfServicePools _hfPools;
        private ISmartHotfolderRuleSetApplier _smartHotfolderRuleSetApplier;

        public FilesCombinerEnvironment(IDbCommon2 db, IDbReadonly selector, IPathTranslate pathTranslator, IJobTreeAccessor jobTreeAccessor, ObjectPool2<IDb3Connector>.IHolder db3ConnectorHolder, DbUnit dbUnit, IDbInfoCache dbInfoCache) {
            _dbUnit = dbUnit;
            _pathTranslator = pathTranslator;
            _db3ConnectorHolder = db3ConnectorHolder;
            _jobTreeAccessor = jobTreeAccessor;
            _db = db;
            _selector = selector;
            _dbInfoCache = dbInfoCache;

            // Built once here and later handed to the spot set tool factory.
            _systemDefaults = new CPSystemDefaults(_db, _pathTranslator);
        }

        #region IHfServiceSystem Members

        public IPathTranslate PathTranslator {
            get {
                return _pathTranslator;
            }
        }

        public IWorkflowAccessor WorkflowAccessor {
            get {
                return WorkflowAccessorFactory.CreateWorkflowAccessor();
            }
        }

        public IDbReadonly Selector {
            get {
                return _selector;
            }
        }

        public IJobTreeAccessor JobAccessor {
            get {
                return _jobTreeAccessor;
            }
        }

        public ISpotSetTool SpotSetTool {
            get {
                // On first access the tool is built from the installation path of a fresh
                // HotfolderDatabase, the connector held at that moment and the system defaults.
                // Later reads return that same tool.
                if (_spotSetTool == null) {
                    _spotSetTool = global::CPTools.Pools.CPToolsPoolsFactory.CreateSpotSetTool(HotfolderDb.GetInstalationPath(), _db3ConnectorHolder.Instance, _systemDefaults);
                }
                return _spotSetTool;
            }
        }

        public ScaleOption DefaultScaleType {
            get {
                // Starts at forceDpi, then replaces it with the SystemDefaults/ScalingMethod
                // entry, parsed without regard to case. An empty or unreadable entry falls back to
                // Settings.Default.ScaleType. If Enum.Parse throws on an unknown name, the cached
                // forceDpi stays in place and later reads return it.
                if (!_defaultScaleOption.HasValue) {
                    _defaultScaleOption = ScaleOption.forceDpi;

                    string scalingType;
                    if (DbUtil.ReadInfo(_selector, _pathTranslator, "SystemDefaults", "ScalingMethod", out scalingType)) {
                        if (string.IsNullOrEmpty(scalingType)) {
                            scalingType = Settings.Default.ScaleType;
                        }
                        object result = Enum.Parse(typeof(ScaleOption), scalingType, true);
                        _defaultScaleOption = (ScaleOption)result;
                    }
                    else {
                        scalingType = Settings.Default.ScaleType;
                        _defaultScaleOption = (ScaleOption)Enum.Parse(typeof(ScaleOption), scalingType, true);
                    }
                }
                return (ScaleOption)_defaultScaleOption;
            }
        }

        public Guid UnitId {
            get {
                if (!_unitId.HasValue) {
                    // Defaults to the ID of "mm", replaced by Defaults/UnitID when that entry
                    // exists and is non-empty. A malformed GUID string makes the Guid constructor
                    // throw, and the cached mm ID remains.
                    _unitId = _dbUnit.GetIDFromLength("mm");

                    string unit;
                    var unitExists = DbUtil.ReadInfo(_selector, null, "Defaults", "UnitID", out unit);
                    if (unitExists && !string.IsNullOrEmpty(unit)) {
                        _unitId = new Guid(unit);
                    }
                }
                return (Guid)_unitId;
            }
        }

        public IInterop Interop {
            get {
                return _interop;
            }
        }

        public IHfServicePools HotfolderPools {
            get {
                if (_hfPools == null) {
                    lock (_hfPoolsLock) {
                        // The second null test inside the lock makes sure concurrent first callers
                        // share a single pool set.
                        if (_hfPools == null) {
                            _hfPools = new HotfolderSystemPools(_db, _db3ConnectorHolder);
                        }
                    }
                }
                return _hfPools;
            }
        }

        public IHfServiceDatabase HotfolderDb {
            get {
                // A new wrapper on each read, carrying the translator's SystemPath as the
                // installation path.
                return new HotfolderDatabase(_db, _pathTranslator.SystemPath);
            }
        }

        public IDbInfoCache DbInfoCache {
            get {
                return _dbInfoCache;
            }
        }

        public ISmartHotfolderRuleSetApplier SmartHotfolderRuleSetApplier {
            get {
                if (_smartHotfolderRuleSetApplier == null) {
                    _smartHotfolderRuleSetApplier = global::CPTools.Pools.CPToolsPoolsFactory.CreateSmartHotfolderRuleSetApplier(_db);
                }
                return _smartHotfolderRuleSetApplier;
            }
        }

        #endregion

        #region nested classes

        /// <summary>
        /// Gives out one lazily created strip pool and the pooled spot connector. The printer
        /// calibration and calibration container pools are not provided here, so both return null.
        /// </summary>
        private class HotfolderSystemPools : IHfServicePools {
            private readonly ObjectPool2<IDb3Connector>.IHolder _db3ConnectorHolder;
            private readonly IDbCommon _db;

            public HotfolderSystemPools(IDbCommon db, ObjectPool2<IDb3Connector>.IHolder db3ConnectorHolder) {
                _db = db;
                _db3ConnectorHolder = db3ConnectorHolder;
            }

            private readonly object _stripPoolLock = new object();
            private IStripPool _stripPool;

            #region IHfServicePools Members

            public IStripPool StripPool {
                get {
                    if (_stripPool == null) {
                        lock (_stripPoolLock) {
                            // Checked again under the lock so only one StripPool is created per
                            // pool set.
                            if (_stripPool == null) {
                                _stripPool = new global::CPTools.Pools.Pools.StripPool(_db);
                            }
                        }
                    }
                    return _stripPool;
                }
            }

            public IDb3Connector SpotDb3Connector {
                get {
                    // Read from the holder on every access rather than being stored.
                    return _db3ConnectorHolder.Instance;
                }
            }

            public IPrinterCalibrationPool PrinterCalibrationPool {
                get {
                    return null;
                }
            }

            public ICaliContainerPool CaliContainers {
                get {
                    return null;
                }
            }

            public Dictionary<LengthUnit, Guid> UnitsDictionary {
                get {
                    // Built from the database on every read; nothing is cached.
                    return UnitUtils.GetUnitsDictionary(_db);
                }
            }

            #endregion
        }

        /// <summary>
        /// Pairs the database handle with the installation path fixed at creation.
        /// GetInstalationPath returns that stored string without any lookup.
        /// </summary>
        private class HotfolderDatabase : IHfServiceDatabase {
            private readonly IDbCommon2 _db;
            private readonly string _dbInstPath;

            public HotfolderDatabase(IDbCommon2 db, string dbInstPath) {
                _db = db;
                _dbInstPath = dbInstPath;
            }

            #region IHfServiceDatabase Members

            public IDbCommon2 DBCommon {
                get {
                    return _db;
                }
            }

            public string GetInstalationPath() {
                return _dbInstPath;
            }

            #endregion
        }

        #endregion
    }
}
