/*
 * Finds every concrete PrinterBase subclass with a parameterless constructor in PrinterBase's
 * assembly once, at construction, and keeps its class and model capabilities by type ID. Each
 * Refresh reloads the per-type output type settings from the database. Classes and settings are
 * joined only by the shared Guid, so a type can have no settings, which means it counts as not
 * installed and never activated. Each factory method resolves a type ID, builds the object from
 * the class, and hands it an environment assembled from the pool environment, this pool and the
 * type's current settings. All three dictionaries are built aside and swapped whole under one
 * lock, and list queries work on copies taken under it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.XML;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The printer types: every printer class of the program (a PrinterBase with a type ID
    /// attribute), joined by type ID with its output type settings of the database. Makes
    /// printers, workflow and job settings, caliset bindings and media configurations of a type,
    /// each with its environment, and answers the licence questions through the product info.
    /// </summary>
    public class PrinterTypePool : IPrinterTypePool
    {
        private readonly PrinterTypePoolEnvironment _environment;
        private readonly PrinterTypePoolInitializerFrontend _initializer;
        /// <summary>
        /// Guards the references of the three dictionaries. Loaders fill new dictionaries outside
        /// the lock and only swap the references inside it, so a reader never sees a half-filled
        /// map.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Keyed exactly like _models: LoadClasses adds to both in the same step, so a type ID is
        /// in both or in neither.
        /// </summary>
        private Dictionary<Guid, Type> _classes = new Dictionary<Guid, Type>();
        private Dictionary<Guid, PrinterBase.PrinterModelCapabilities> _models = new Dictionary<Guid, PrinterBase.PrinterModelCapabilities>();
        /// <summary>
        /// Replaced whole by Refresh and emptied by FreePrinterTypes. Its values are handed out as
        /// shared instances, not copies.
        /// </summary>
        private Dictionary<Guid, PrinterTypeSettings> _settings = new Dictionary<Guid, PrinterTypeSettings>();
        /// <summary>
        /// Guarded by its own lock, not by _lock. GetPrinterSearchList only ever hands out copies
        /// of it.
        /// </summary>
        private readonly ArrayList _printerSearchList = new ArrayList();

        public event PrinterSearchListChangedEventHandler PrinterSearchListChanged;

        public PrinterTypePool(PrinterTypePoolEnvironment environment, PrinterTypePoolInitializerFrontend initializer)
        {
            _environment = environment;
            _initializer = initializer;
            // Reflection runs only here. Later reloads go through Refresh alone, which rereads the
            // settings but not the classes.
            LoadClasses();
            Refresh();
        }

        #region Loading

        private void LoadClasses()
        {
            var classes = new Dictionary<Guid, Type>();
            var models = new Dictionary<Guid, PrinterBase.PrinterModelCapabilities>();
            Type[] types;
            try
            {
                // Only classes in the assembly that defines PrinterBase are searched.
                types = typeof(PrinterBase).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Printer classes whose types can't be loaded on this system are left out.
                types = e.Types.Where(t => t != null).ToArray();
            }

            foreach (Type type in types)
            {
                // Only classes that Activator.CreateInstance can build without arguments are kept,
                // as CreatePrinterFromType requires.
                if (!type.IsSubclassOf(typeof(PrinterBase)) || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
                {
                    continue;
                }

                PrinterBase.PrinterModelCapabilities model;
                try
                {
                    // Any exception while building the model part is logged and the class is
                    // skipped, so one faulty class does not stop the load.
                    model = PrinterFactoryUtil.CreatePrinterModelPart(type);
                }
                catch (Exception e)
                {
                    global::BasicTools.Logging.Logging.Log("Printer type " + type.Name + " left out: " + e.Message);
                    continue;
                }

                // A class reporting an empty type ID is skipped. When two classes report the same
                // ID, the first one in GetTypes order wins and the others are dropped without a
                // log entry.
                if (model.PrinterTypeID == Guid.Empty || classes.ContainsKey(model.PrinterTypeID))
                {
                    continue;
                }

                // The stored model's environment is built with null type settings. Settings read
                // later by Refresh are never passed to these models.
                PrinterFactoryUtil.SetPrinterModelEnvironment(CreateModelEnvironment(model, null), model);
                classes.Add(model.PrinterTypeID, type);
                models.Add(model.PrinterTypeID, model);
            }

            lock (_lock)
            {
                _classes = classes;
                _models = models;
            }
        }

        /// <summary>
        /// Reads the output type settings of the database again.
        /// </summary>
        public void Refresh()
        {
            var settings = new Dictionary<Guid, PrinterTypeSettings>();
            string outputTypesXml;
            // When the call fails or returns empty XML, nothing is read. The empty dictionary
            // still replaces the old one, so the pool ends up with no settings at all.
            if (_environment.Db.DBGUI.GetOutputTypes(out outputTypesXml) && !string.IsNullOrEmpty(outputTypesXml))
            {
                var doc = new XmlDocument();
                doc.LoadXml(outputTypesXml);
                // Only OutputType elements directly under the root OutputTypes are read. Each is
                // deserialized on its own, so an element that yields null is skipped without
                // losing the rest, and a later element with the same ID overwrites an earlier one.
                foreach (XmlNode node in doc.SelectNodes("OutputTypes/OutputType"))
                {
                    PrinterTypeSettings typeSettings = GenericXmlClassSerializer<PrinterTypeSettings>.LoadXmlFromString(node.OuterXml);
                    if (typeSettings != null)
                    {
                        settings[typeSettings.ID] = typeSettings;
                    }
                }
            }

            lock (_lock)
            {
                _settings = settings;
            }
        }

        /// <summary>
        /// Only the settings are dropped; classes and models stay. Types are still listed, but
        /// until the next Refresh they count as not installed and not activated.
        /// </summary>
        public void FreePrinterTypes()
        {
            lock (_lock)
            {
                _settings = new Dictionary<Guid, PrinterTypeSettings>();
            }
        }

        private string InstallationPath
        {
            // Read from the database on every access; the value is not cached.
            get { return _environment.Db.GetInstalationPath(); }
        }

        private PrinterFactoryUtil.IPrinterModelCapabilitiesEnvironment CreateModelEnvironment(PrinterBase.PrinterModelCapabilities model, PrinterTypeSettings typeSettings)
        {
            return PrinterFactoryUtil.CreatePrinterModelEnvironment(model, typeSettings, _environment.ProductInfo, InstallationPath, _environment.UnitPool,
                _environment.PaperPool, _environment.PrinterPaperPool, this, _environment.CaliContainerPool, _environment.Interop);
        }

        private Type GetClass(Guid typeID)
        {
            lock (_lock)
            {
                Type type;
                return _classes.TryGetValue(typeID, out type) ? type : null;
            }
        }

        /// <summary>
        /// The name is compared case-insensitively, first with each model's type name and class
        /// name, then with the settings names; the first match in dictionary order wins. An unknown
        /// name gives Guid.Empty, under which no class is ever stored, so the name-based factories
        /// then return null.
        /// </summary>
        private Guid GetTypeID(string typeName)
        {
            lock (_lock)
            {
                foreach (KeyValuePair<Guid, PrinterBase.PrinterModelCapabilities> model in _models)
                {
                    if (string.Equals(model.Value.PrinterTypeName, typeName, StringComparison.InvariantCultureIgnoreCase)
                        || string.Equals(model.Value.PrinterClassType.Name, typeName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return model.Key;
                    }
                }

                PrinterTypeSettings settings = _settings.Values.FirstOrDefault(s => string.Equals(s.Name, typeName, StringComparison.InvariantCultureIgnoreCase));
                return settings != null ? settings.ID : Guid.Empty;
            }
        }

        private List<PrinterBase.PrinterModelCapabilities> Models
        {
            // A copy taken under the lock, so callers can enumerate it and call back into the pool
            // without holding the lock during the walk.
            get { lock (_lock) { return _models.Values.ToList(); } }
        }

        private bool IsLicensed(PrinterBase.PrinterModelCapabilities model)
        {
            // A model marked LCS_NO_LICENSE needs no licence. Any other value is cast to uint and
            // checked against the product info.
            return model.License == Licenses.LCS_NO_LICENSE || _environment.ProductInfo.IsPrinterLicenseAvailable((uint)model.License);
        }

        private bool IsActivated(Guid typeID)
        {
            PrinterTypeSettings settings = GetTypeSettingsForPrinter(typeID);
            // Activation comes only from the database settings, so a type without settings is
            // never activated.
            return settings != null && settings.ActivationStatus == ActivationStatus.Activated;
        }

        #endregion

        #region Licences

        public bool HasAvailablePrinterLicenses
        {
            // Unlike IsLicensed, types that need no licence do not count here. The result is true
            // only when at least one type has a real licence that the product holds.
            get { return Models.Any(m => m.License != Licenses.LCS_NO_LICENSE && _environment.ProductInfo.IsPrinterLicenseAvailable((uint)m.License)); }
        }

        public Type GetPrinterTypeIfLicenseAvailable(String typeName)
        {
            // The model is looked up through the resolved type ID. A name known only from the
            // settings has no model, so it yields null.
            PrinterBase.PrinterModelCapabilities model = GetPrinterModelCapabilities(GetTypeID(typeName));
            return model != null && IsLicensed(model) ? model.PrinterClassType : null;
        }

        public bool SomeWhiteInkPrinterLicenseWithWhiteChainLicenseAvailable()
        {
            // Both conditions must hold: the white chain module licence, and at least one licensed
            // type whose ink colour domain contains white.
            return _environment.ProductInfo.IsLicenseAvailable(Licenses.LCS_MODULE_WHITE_CHAIN)
                && Models.Any(m => IsLicensed(m) && m.InkColorDomain.IsWhiteInInkColorDomain());
        }

        public bool IsWhiteProductPartSupportedForPrinterType(Guid printerTypeID)
        {
            // No licence is checked here; only the type's ink colour domain decides.
            PrinterBase.PrinterModelCapabilities model = GetPrinterModelCapabilities(printerTypeID);
            return model != null && model.InkColorDomain.IsWhiteInInkColorDomain();
        }

        public bool SomeLayerInkPrinterLicenseWithLayerChainLicenseAvailable()
        {
            // Like the white check: the layer module licence, plus at least one licensed type that
            // passes IsLayerProductPartSupportedForPrinterType.
            return _environment.ProductInfo.IsLicenseAvailable(Licenses.LCS_MODULE_MULTIBLE_LAYERS)
                && Models.Any(m => IsLicensed(m) && IsLayerProductPartSupportedForPrinterType(m.PrinterTypeID));
        }

        public bool IsLayerProductPartSupportedForPrinterType(Guid printerTypeID)
        {
            PrinterBase.PrinterModelCapabilities model = GetPrinterModelCapabilities(printerTypeID);
            // Layer support means at least one additional layer ink colour sub domain; a null
            // collection counts as none.
            return model != null && model.InkColorDomain.AdditionalLayerInkColorSubDomainCollection != null
                && model.InkColorDomain.AdditionalLayerInkColorSubDomainCollection.Count > 0;
        }

        #endregion

        #region Settings and parts of a type

        public PrinterTypeSettings GetNewPrinterTypeSettings(Guid printerType)
        {
            PrinterTypeSettings settings = GetTypeSettingsForPrinter(printerType);
            // The settings are written to XML and read back, so the caller gets a separate object
            // that can be edited without touching the pool's shared instance. An unknown type
            // gives null.
            return settings != null ? GenericXmlClassSerializer<PrinterTypeSettings>.LoadXmlFromString(GenericXmlClassSerializer<PrinterTypeSettings>.SaveXmlToString(settings)) : null;
        }

        public PrinterTypeSettings GetTypeSettingsForPrinter(Guid printerTypeID)
        {
            lock (_lock)
            {
                PrinterTypeSettings settings;
                // Returns the pool's own instance, not a copy. Edits to it are seen by every
                // caller and are what UpdateTypeSettingsForPrinter saves, until Refresh replaces
                // it.
                return _settings.TryGetValue(printerTypeID, out settings) ? settings : null;
            }
        }

        public List<PrinterTypeSettings> GetTypeSettings()
        {
            lock (_lock)
            {
                return _settings.Values.ToList();
            }
        }

        public bool UpdateTypeSettingsForPrinter(List<Guid> printerTypeSettingsForUpdate)
        {
            // The settings written are the pool's own instances, so edits made to objects from
            // GetTypeSettingsForPrinter are what reaches the database. Unknown IDs are skipped,
            // and a null list sends an empty list.
            List<PrinterTypeSettings> settings = (printerTypeSettingsForUpdate ?? new List<Guid>())
                .Select(GetTypeSettingsForPrinter).Where(s => s != null).ToList();
            string errorXml;
            bool result = _environment.Db.DBGUI.UpdateOutputTypes(settings, out errorXml);
            // The settings are reread even when the update fails, so the pool then shows what the
            // database holds instead of the unsaved edits.
            Refresh();
            return result;
        }

        public PrinterWorkflowSettings CreatePrinterWorkflowSettingsFromType(String typeName)
        {
            // An unknown name resolves to Guid.Empty, for which the overload below returns null.
            return CreatePrinterWorkflowSettingsFromType(GetTypeID(typeName));
        }

        public PrinterWorkflowSettings CreatePrinterWorkflowSettingsFromType(Guid typeID)
        {
            Type type = GetClass(typeID);
            if (type == null)
            {
                return null;
            }

            // The environment receives the type's current settings, which are null for a type that
            // has none in the database.
            var settings = new PrinterWorkflowSettings(type);
            PrinterFactoryUtil.SetWorkflowSettingsEnvironment(CreateJobSettingsEnvironment(settings.Parts, typeID), settings);
            return settings;
        }

        public PrinterJobSettings CreatePrinterJobSettingsFromType(String typeName)
        {
            return CreatePrinterJobSettingsFromType(GetTypeID(typeName));
        }

        public PrinterJobSettings CreatePrinterJobSettingsFromType(Guid typeID)
        {
            Type type = GetClass(typeID);
            if (type == null)
            {
                return null;
            }

            var settings = new PrinterJobSettings(type);
            PrinterFactoryUtil.SetJobSettingsEnvironment(CreateJobSettingsEnvironment(settings.Parts, typeID), settings);
            return settings;
        }

        private PrinterFactoryUtil.IJobSettingsEnvironment CreateJobSettingsEnvironment(PrinterFactoryUtil.IPrinterParts parts, Guid typeID)
        {
            // The second argument is the printer in CreatePrinterEnvironment; here it is null,
            // because these settings belong to a type, not to a printer.
            return PrinterFactoryUtil.CreateJobSettingsEnvironment(parts, null, GetTypeSettingsForPrinter(typeID), _environment.ProductInfo, InstallationPath,
                _environment.UnitPool, _environment.PaperPool, _environment.PrinterPaperPool, this, _environment.CaliContainerPool, _environment.Interop);
        }

        public PrinterCalisetBinding CreatePrinterCalisetBindingFromType(string typeName)
        {
            return CreatePrinterCalisetBindingFromType(GetTypeID(typeName));
        }

        public PrinterCalisetBinding CreatePrinterCalisetBindingFromType(Guid typeID)
        {
            Type type = GetClass(typeID);
            if (type == null)
            {
                return null;
            }

            var binding = new PrinterCalisetBinding(type);
            // Built like the job settings environment: no printer, plus the type's current
            // settings, which may be null.
            PrinterFactoryUtil.SetCalisetEnvironment(PrinterFactoryUtil.CreateCalisetEnvironment(binding.Parts, null, GetTypeSettingsForPrinter(typeID),
                _environment.ProductInfo, InstallationPath, _environment.UnitPool, _environment.PaperPool, _environment.PrinterPaperPool, this,
                _environment.CaliContainerPool, _environment.Interop), binding);
            return binding;
        }

        public PrinterMediaConfig CreatePrinterMediaConfigFromType(Guid typeID)
        {
            Type type = GetClass(typeID);
            if (type == null)
            {
                return null;
            }

            var config = new PrinterMediaConfig(type);
            PrinterFactoryUtil.SetMediaConfigEnvironment(PrinterFactoryUtil.CreateMediaConfigEnvironment(config.Parts, null, GetTypeSettingsForPrinter(typeID),
                _environment.ProductInfo, InstallationPath, _environment.UnitPool, _environment.PaperPool, _environment.PrinterPaperPool, this,
                _environment.CaliContainerPool, _environment.Interop), config);
            return config;
        }

        /// <summary>
        /// A new printer of the type with its environment; null for an unknown type or, when
        /// licences are checked, for a type whose licence the product does not have.
        /// </summary>
        public PrinterBase CreatePrinterFromType(String typeName, bool checkLicenses, Guid printerID, IPrinterPool printerPool)
        {
            Guid typeID = GetTypeID(typeName);
            PrinterBase.PrinterModelCapabilities model = GetPrinterModelCapabilities(typeID);
            // With checkLicenses false, a type is built whatever its licence. A name that resolves
            // only through the settings has no model, so it also gives null.
            if (model == null || (checkLicenses && !IsLicensed(model)))
            {
                return null;
            }

            // LoadClasses kept only concrete classes with a parameterless constructor, so this
            // creation needs no arguments.
            var printer = (PrinterBase)Activator.CreateInstance(model.PrinterClassType);
            // The printer ID is set on the printer and is also passed to its environment, together
            // with the caller's printer pool.
            printer.PrinterID = printerID;
            PrinterFactoryUtil.SetPrinterEnvironment(PrinterFactoryUtil.CreatePrinterEnvironment(printer.Parts, printer, GetTypeSettingsForPrinter(typeID),
                _environment.ProductInfo, InstallationPath, _environment.UnitPool, _environment.PaperPool, _environment.PrinterPaperPool, this, printerPool,
                _environment.CaliContainerPool, printerID, _environment.Interop), printer);
            return printer;
        }

        public PrinterBase.PrinterModelCapabilities GetPrinterModelCapabilities(Guid printerTypeID)
        {
            lock (_lock)
            {
                PrinterBase.PrinterModelCapabilities model;
                return _models.TryGetValue(printerTypeID, out model) ? model : null;
            }
        }

        public Type GetPrinterClassType(Guid printerTypeID)
        {
            return GetClass(printerTypeID);
        }

        public String GetPrinterTypeName(Guid printerTypeID)
        {
            // The model's name comes first and the database name second. An ID known to neither
            // gives an empty string, not null.
            PrinterBase.PrinterModelCapabilities model = GetPrinterModelCapabilities(printerTypeID);
            if (model != null)
            {
                return model.PrinterTypeName;
            }

            PrinterTypeSettings settings = GetTypeSettingsForPrinter(printerTypeID);
            return settings != null ? settings.Name : string.Empty;
        }

        public void ForcedInitDynamicPaperPrintModes(string printerTypeName)
        {
            // An unknown name does nothing. The media configuration is made fresh for the type and
            // is not taken from an existing printer.
            PrinterMediaConfig config = CreatePrinterMediaConfigFromType(GetTypeID(printerTypeName));
            if (config != null)
            {
                config.Parts.Media.GetNativePapers();
                // The type's own papers (its configuration's media) are stored and assigned to it.
                config.Parts.Media.SaveModelMediaToDb(false);
            }
        }

        public List<string> GetNativePapers(ICPSystem cpSystem)
        {
            var names = new List<string>();
            // Every loaded type adds its papers, licensed or not. A type whose media configuration
            // cannot be made, or which returns no list, adds nothing, and a paper name already
            // collected is not added again.
            foreach (Guid typeID in Models.Select(m => m.PrinterTypeID))
            {
                PrinterMediaConfig config = CreatePrinterMediaConfigFromType(typeID);
                List<string> papers = config != null ? config.Parts.Media.GetNativePapers() : null;
                if (papers != null)
                {
                    names.AddRange(papers.Where(p => !names.Contains(p)));
                }
            }

            return names;
        }

        #endregion

        #region Filtered lists

        /// <summary>
        /// Filter values share four rules: licensed; licensed and activated; installed, meaning it
        /// has settings; or it has papers. Any filter value not listed, OnlyNonDevelopment
        /// included, matches every type.
        /// </summary>
        private bool Matches(PrinterBase.PrinterModelCapabilities model, PrinterTypeFilter filter)
        {
            switch (filter)
            {
                case PrinterTypeFilter.OnlyLicensed:
                case PrinterTypeFilter.ADD_PRINTER:
                    return IsLicensed(model);
                case PrinterTypeFilter.Activated:
                case PrinterTypeFilter.AllActivatedRegular:
                case PrinterTypeFilter.AllActivatedProof:
                case PrinterTypeFilter.ActiveStates:
                    return IsLicensed(model) && IsActivated(model.PrinterTypeID);
                case PrinterTypeFilter.OnlyInstalled:
                case PrinterTypeFilter.OPEN_PRINTER:
                    return GetTypeSettingsForPrinter(model.PrinterTypeID) != null;
                case PrinterTypeFilter.TypesWithPapaers:
                    // Without a printer paper pool, no type matches this filter.
                    return _environment.PrinterPaperPool != null && _environment.PrinterPaperPool.GetAllPaperTypeIDsForPrinterType(model.PrinterTypeID).Count > 0;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Keyed by type name, so of two types with the same name only the first in model order is
        /// kept. The list is ordered by name.
        /// </summary>
        private SortedList<string, Guid> ToSortedIds(IEnumerable<PrinterBase.PrinterModelCapabilities> models)
        {
            var list = new SortedList<string, Guid>();
            foreach (PrinterBase.PrinterModelCapabilities model in models)
            {
                if (!list.ContainsKey(model.PrinterTypeName))
                {
                    list.Add(model.PrinterTypeName, model.PrinterTypeID);
                }
            }

            return list;
        }

        public SortedList<string, Guid> GetActivatedFilteredPrinterTypeIds(PrinterTypeFilter printerTypeFilter)
        {
            return ToSortedIds(Models.Where(m => Matches(m, printerTypeFilter) && IsActivated(m.PrinterTypeID)));
        }

        public SortedList<string, Guid> GetDeactivatedFilteredPrinterTypeIds(PrinterTypeFilter printerTypeFilter)
        {
            // With a filter whose rule already requires activation, such as Activated, no model
            // can also be deactivated, so the list is empty.
            return ToSortedIds(Models.Where(m => Matches(m, printerTypeFilter) && !IsActivated(m.PrinterTypeID)));
        }

        public SortedList<string, Type> GetFilteredPrinterTypes(PrinterTypeFilter printerTypeFilter)
        {
            var list = new SortedList<string, Type>();
            foreach (PrinterBase.PrinterModelCapabilities model in Models.Where(m => Matches(m, printerTypeFilter)))
            {
                if (!list.ContainsKey(model.PrinterTypeName))
                {
                    list.Add(model.PrinterTypeName, model.PrinterClassType);
                }
            }

            return list;
        }

        /// <summary>
        /// With filterOutOfSupport, types whose output type settings the database marks out of
        /// support are left out.
        /// </summary>
        public SortedList<string, Guid> GetFilteredPrinterTypeIds(PrinterTypeFilter printerTypeFilter, bool filterOutOfSupport = false)
        {
            Dictionary<Guid, string> outOfSupport = null;
            if (filterOutOfSupport)
            {
                // The out-of-support map is keyed by type ID. If the call leaves it null, nothing
                // is filtered out.
                _environment.Db.DBGUI.GetOutOfSupportList(out outOfSupport);
            }

            return ToSortedIds(Models.Where(m => Matches(m, printerTypeFilter) && (outOfSupport == null || !outOfSupport.ContainsKey(m.PrinterTypeID))));
        }

        public GUIControlingElement[] GetPrinterTypesFilteredByPaper(Guid paperType)
        {
            // Types for the paper come from the printer paper pool; with no pool, the result is
            // empty.
            List<Guid> typeIDs = _environment.PrinterPaperPool != null
                ? _environment.PrinterPaperPool.GetAllPrinterTypeIDsForPaperType(paperType)
                : new List<Guid>();
            // Only loaded types are returned, in model order, with the type name used as both the
            // name and the description.
            return Models.Where(m => typeIDs.Contains(m.PrinterTypeID))
                .Select(m => new GUIControlingElement { id = m.PrinterTypeID, name = m.PrinterTypeName, description = m.PrinterTypeName })
                .ToArray();
        }

        #endregion

        #region Printer search

        /// <summary>
        /// No printer type here searches the network itself; the list stays as it is.
        /// </summary>
        public bool StartPrinterSearch()
        {
            return false;
        }

        public bool StartPrinterSearch(Guid iPrinterTypeID)
        {
            return false;
        }

        public bool GetPrinterSearchList(out ArrayList oPrinterList)
        {
            // The copy is taken under the list's own lock. The return value only tells whether the
            // copy has entries.
            lock (_printerSearchList)
            {
                oPrinterList = new ArrayList(_printerSearchList);
            }

            return oPrinterList.Count > 0;
        }

        #endregion
    }
}
