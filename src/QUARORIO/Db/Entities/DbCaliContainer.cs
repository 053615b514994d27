/*
 * Loads calibration containers from three tables (containers, their details and their bindings)
 * and assembles them into CaliContainer objects. It also fills in a missing binding ID on a color
 * calibration process. The public instance methods open a read-only access inside
 * TransactionRepeater.Run and hand it to static helpers. GetPrinterCaliContainerObjects builds one
 * query per table, optionally filtered by a container ID, and LoadCaliContainers runs the three
 * Fill loaders. The loaders read rows through a Select callback and pool repeated strings. After
 * reading, they rewrite stored file paths to absolute ones. Details and bindings are then attached
 * to their container by the container GUID. Nothing is shared between calls; every load builds
 * fresh queries, dictionaries and deduplicators.
 */
namespace QUARORIO.Db.Entities
{
    /// <summary>
    /// Read-side entity for calibration containers; no method here writes to the container tables.
    /// Each public instance method wraps its work in TransactionRepeater.Run and opens its own
    /// read-only access, disposed when the delegate returns. The static helpers instead take a
    /// selector the caller already opened.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [global::BasicTools.Logging.Log("CaliContainer")]
    public class DbCaliContainer : QUARORIO.Db.Utilities.DbEntity<QUARORIO.CP.CaliContainers.CaliContainer>, IDbCaliContainer
    {
        public DbCaliContainer(DbAccessFactory factory) : base(factory) { }

        /// <summary>
        /// Returns the container with this ID, or null when no container row matches. The whole
        /// object graph is built before the access is disposed.
        /// </summary>
        QUARORIO.CP.CaliContainers.CaliContainer IDbCaliContainer.Get(System.Guid id)
        {
            return TransactionRepeater.Run<
                QUARORIO.CP.CaliContainers.CaliContainer>((QUARORIO.CP.CaliContainers.CaliContainer)null, () =>
                {
                    using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                    {
                        return Get(selector, id);
                    }
                });
        }
        /// <summary>
        /// Guid.Empty leaves all three queries unfiltered, so every container is loaded. The
        /// null-coalescing means callers of this path get a zero-length array rather than null when
        /// nothing is stored.
        /// </summary>
        QUARORIO.CP.CaliContainers.CaliContainer[] IDbCaliContainer.Get()
        {
            return TransactionRepeater.Run<QUARORIO.CP.CaliContainers.CaliContainer[]>((QUARORIO.CP.CaliContainers.CaliContainer[])null, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                {
                    if (!GetPrinterCaliContainerObjects(selector, System.Guid.Empty, out QUARORIO.CP.CaliContainers.CaliContainer[] caliContainers))
                    {
                        throw new QUARORIO.Db.Utilities.DbEntityException(this);
                    }
                    return caliContainers ?? new QUARORIO.CP.CaliContainers.CaliContainer[0];
                }
            });
        }
        /// <summary>
        /// Only a read-only access is needed because the static overload changes the process
        /// object, not the database. The repeater is given TransactionRepeater.SupressException
        /// instead of a default result value, as this method returns nothing.
        /// </summary>
        void IDbCaliContainer.UpdateColorCalibrationProcess(QUARORIO.CPTypes.ColorProcessing.IColorProcessCalibration process)
        {
            TransactionRepeater.Run(TransactionRepeater.SupressException, () =>
            {
                using (IDbCustomizeableReadonly selector = Factory.BeginReadOnlyAccess())
                {
                    UpdateColorCalibrationProcess(selector, process);
                }
            });
        }
        /// <summary>
        /// Filters all three queries on the ID and returns the first assembled container, or null
        /// for no match. The exception is built with a DbCaliContainer that has no factory because
        /// this static method has no instance of its own to pass.
        /// </summary>
        internal static QUARORIO.CP.CaliContainers.CaliContainer Get(IDbReadonly selector, System.Guid id)
        {
            if (!GetPrinterCaliContainerObjects(selector, id, out QUARORIO.CP.CaliContainers.CaliContainer[] caliContainers))
            {
                throw new QUARORIO.Db.Utilities.DbEntityException(new Entities.DbCaliContainer(null));
            }
            if (caliContainers == null || caliContainers.Length == 0)
            {
                return null;
            }
            return caliContainers[0];
        }
        /// <summary>
        /// Upgrades a process that names a container but no binding. It picks a binding from that
        /// container and stores its ID on the process. Processes with an empty container ID, or
        /// with a binding ID already set, are left untouched. The method needs both PrinterTypeID
        /// and PaperTypeID. A missing type, an unknown container or no usable binding ends in an
        /// exception.
        /// </summary>
        public static void UpdateColorCalibrationProcess(IDbReadonly selector, QUARORIO.CPTypes.ColorProcessing.IColorProcessCalibration process)
        {
            global::BasicTools.TraceBase<QUARORIO.Db.Utilities.DbEntity<QUARORIO.CP.CaliContainers.CaliContainer>>.StaticTrace(global::BasicTools.Logging.TraceLevels.Verbose, "Upgrade CaliContainer");
            if (process.CaliContainerID != System.Guid.Empty && process.CaliContainerBindingID == System.Guid.Empty)
            {
                if (process.PaperTypeID == System.Guid.Empty || process.PrinterTypeID == System.Guid.Empty)
                {
                    throw new System.ArgumentException("Cali Container ID but no data found");
                }
                QUARORIO.CP.CaliContainers.CaliContainer container = Get(selector, process.CaliContainerID);
                if (container == null)
                {
                    throw new System.ArgumentException("Cali Container not found");
                }
                // The lookup falls back through three steps, each tried only when the previous one
                // returned null. First comes an exact match on printer type, paper type and
                // hardware. Next is the container's default binding for that printer and paper
                // type. Last is the first binding in Bindings order whose printer and paper type
                // match, with hardware ignored. Example: if the process hardware is named by no
                // binding and there is no default, the first printer/paper match wins.
                var binding = container.GetBinding(process.PrinterTypeID, process.PaperTypeID, process.Hardware);
                if (binding == null)
                {
                    binding = container.GetDefaultBindingNG(process.PrinterTypeID, process.PaperTypeID);
                }
                if (binding == null)
                {
                    foreach (QUARORIO.CP.CaliContainers.CaliContainer.Binding item in container.Bindings)
                    {
                        if (item.PaperType == process.PaperTypeID && item.PrinterType == process.PrinterTypeID)
                        {
                            binding = item;
                            break;
                        }
                    }
                }
                if (binding == null)
                {
                    // This is an ArgumentNullException, unlike the ArgumentExceptions above, so
                    // callers catching by type see two exception types from this method.
                    throw new System.ArgumentNullException("Color Process upgrade failed");
                }
                // Only the in-memory process changes here; nothing is written to the database.
                process.CaliContainerBindingID = binding.ID;
            }
        }
        /// <summary>
        /// Assembles containers from three prepared queries. Details and bindings arrive as pairs
        /// keyed by their container's GUID and are attached through a dictionary lookup. Any row
        /// whose container was not loaded is dropped silently. Every path returns true, so
        /// emptiness or failure shows up only as a zero-length array.
        /// </summary>
        public static bool LoadCaliContainers(IDbReadonly selector, QUARORIOTable sqlLoadContainer, QUARORIOTable sqlLoadDetails, QUARORIOTable sqlLoadBindings, out QUARORIO.CP.CaliContainers.CaliContainer[] caliContainers)
        {
            System.Collections.Generic.Dictionary<System.Guid, QUARORIO.CP.CaliContainers.CaliContainer> loadedCaliContainers = FillCaliContainers(selector, sqlLoadContainer);
            if (loadedCaliContainers == null || loadedCaliContainers.Count == 0)
            {
                caliContainers = new QUARORIO.CP.CaliContainers.CaliContainer[0];
                return true;
            }
            System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.Guid, QUARORIO.CP.CaliContainers.CaliContainerDetail>> caliContainerDetails = FillCaliContainerDetails(selector, sqlLoadDetails);
            System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.Guid, QUARORIO.CP.CaliContainers.CaliContainer.Binding>> caliContainerBindings = FillCaliContainerBindings(selector, sqlLoadBindings);
            // If the details query returns nothing or fails, every loaded container is discarded,
            // not just those without details. An empty binding list is accepted; only a null one,
            // from a failed Select, empties the result.
            if (caliContainerDetails == null || caliContainerDetails.Count == 0 || caliContainerBindings == null)
            {
                caliContainers = new QUARORIO.CP.CaliContainers.CaliContainer[0];
                return true;
            }

            // Any exception while joining is logged and turns the whole result into an empty
            // array. One bad container therefore hides all the others.
            try
            {
                foreach (System.Collections.Generic.KeyValuePair<System.Guid, QUARORIO.CP.CaliContainers.CaliContainerDetail> caliContainerDetail in caliContainerDetails)
                {
                    if (loadedCaliContainers.TryGetValue(caliContainerDetail.Key, out QUARORIO.CP.CaliContainers.CaliContainer value))
                    {
                        value.AddDetail(caliContainerDetail.Value);
                    }
                }
                // Removes whatever binding sits at index 0 of each freshly built container before
                // the stored bindings are attached. This relies on every container holding a
                // binding there; otherwise the failure ends in the catch below.
                foreach (QUARORIO.CP.CaliContainers.CaliContainer container in loadedCaliContainers.Values)
                {
                    container.RemoveBinding(container.Bindings[0]);
                }
                foreach (System.Collections.Generic.KeyValuePair<System.Guid, QUARORIO.CP.CaliContainers.CaliContainer.Binding> caliContainerBinding in caliContainerBindings)
                {
                    if (loadedCaliContainers.TryGetValue(caliContainerBinding.Key, out QUARORIO.CP.CaliContainers.CaliContainer value))
                    {
                        value.AddBinding(caliContainerBinding.Value);
                    }
                }

                // The array order follows the enumeration of the dictionary's values.
                caliContainers = new QUARORIO.CP.CaliContainers.CaliContainer[loadedCaliContainers.Count];
                loadedCaliContainers.Values.CopyTo(caliContainers, 0);
                return true;

            }
            catch (System.Exception exc)
            {
                global::BasicTools.Logging.Logging.Log(exc);
                caliContainers = new QUARORIO.CP.CaliContainers.CaliContainer[0];
                return true;
            }
        }

        /// <param name="caliContainerID">Guid indicating cali container to retrieve. If Guid.Empty then all will be returned.</param>
        private static bool GetPrinterCaliContainerObjects(IDbReadonly selector, System.Guid caliContainerID, out QUARORIO.CP.CaliContainers.CaliContainer[] caliContainers)
        {
            // Each call builds fresh table objects because the Fill methods add their select
            // columns to them. All three share the same filter, so details and bindings belong to
            // the same containers as the main rows.
            QUARORIOTable sqlLoadContainer = new QUARORIOTable("PrinterCaliContainer");
            QUARORIOTable sqlLoadDetails = new QUARORIOTable("PrinterCaliContainerDetails");
            QUARORIOTable sqlLoadBindings = new QUARORIOTable("PrinterCaliContainerBindings");

            if (caliContainerID != System.Guid.Empty)
            {
                // The container table filters on its own ID column, while the two child tables
                // filter on their Container column.
                sqlLoadContainer.AddGuidCondition("ID", caliContainerID, Comparasion.equal, true);
                sqlLoadDetails.AddGuidCondition("Container", caliContainerID, Comparasion.equal, true);
                sqlLoadBindings.AddGuidCondition("Container", caliContainerID, Comparasion.equal, true);
            }

            return LoadCaliContainers(selector, sqlLoadContainer, sqlLoadDetails, sqlLoadBindings, out caliContainers);
        }

        /// <summary>
        /// Reads container rows into a dictionary keyed by container ID. Afterwards it rewrites
        /// each non-empty PrinterICC to an absolute path where the translator can. Returns null
        /// when Select reports failure.
        /// </summary>
        private static System.Collections.Generic.Dictionary<System.Guid, QUARORIO.CP.CaliContainers.CaliContainer> FillCaliContainers(IDbReadonly selector, QUARORIOTable sqlLoadContainer)
        {
            sqlLoadContainer.AddStringColumn("ID");
            sqlLoadContainer.AddStringColumn("Creator");
            sqlLoadContainer.AddStringColumn("Name");
            sqlLoadContainer.AddStringColumn("Version");
            sqlLoadContainer.AddStringColumn("PrinterICC");
            sqlLoadContainer.AddStringColumn("Description");
            sqlLoadContainer.AddStringColumn("CalibrationRules");
            sqlLoadContainer.AddStringColumn("CustomizedCalibrationRules");
            sqlLoadContainer.AddStringColumn("ActivationStatus");
            sqlLoadContainer.AddStringColumn("InstallationVersion");
            // InstallationDate is the only column requested as a date, yet the row reader below
            // still copes with a provider that returns it as text.
            sqlLoadContainer.AddDateTimeColumn("InstallationDate");
            sqlLoadContainer.AddStringColumn("AccountName");
            System.Collections.Generic.Dictionary<System.Guid, QUARORIO.CP.CaliContainers.CaliContainer> caliContainers = null;
            if (selector.Select(sqlLoadContainer, (source) =>
            {
                // The dictionary is created inside the callback, so it exists only once Select
                // actually hands over a reader.
                caliContainers = new System.Collections.Generic.Dictionary<System.Guid, QUARORIO.CP.CaliContainers.CaliContainer>();
                // Ordinals are resolved once, before the row loop, and reused for every row of
                // this reader.
                System.Int32 indexID = source.GetOrdinal("ID");
                System.Int32 indexCreator = source.GetOrdinal("Creator");
                System.Int32 indexName = source.GetOrdinal("Name");
                System.Int32 indexVersion = source.GetOrdinal("Version");
                System.Int32 indexPrinterICC = source.GetOrdinal("PrinterICC");
                System.Int32 indexDescription = source.GetOrdinal("Description");
                System.Int32 indexCalibrationRules = source.GetOrdinal("CalibrationRules");
                System.Int32 indexCustomizedCalibrationRules = source.GetOrdinal("CustomizedCalibrationRules");
                System.Int32 indexActivationStatus = source.GetOrdinal("ActivationStatus");
                System.Int32 indexInstallationVersion = source.GetOrdinal("InstallationVersion");
                System.Int32 indexInstallationDate = source.GetOrdinal("InstallationDate");
                System.Int32 indexAccountName = source.GetOrdinal("AccountName");

                // The deduplicators live for the whole read, so equal strings across rows are
                // pooled into one instance. Both rule columns share rulesDeduplicator, so equal
                // text in either column is pooled together.
                QUARORIO.BasicTools.Util.StringDeduplicator nameDeduplicator = new QUARORIO.BasicTools.Util.StringDeduplicator();
                QUARORIO.BasicTools.Util.StringDeduplicator rulesDeduplicator = new QUARORIO.BasicTools.Util.StringDeduplicator();
                QUARORIO.BasicTools.Util.StringDeduplicator versionDeduplicator = new QUARORIO.BasicTools.Util.StringDeduplicator();
                QUARORIO.BasicTools.Util.StringDeduplicator descriptionDeduplicator = new QUARORIO.BasicTools.Util.StringDeduplicator();

                while (source.Read())
                {
                    QUARORIO.CP.CaliContainers.CaliContainer container = new QUARORIO.CP.CaliContainers.CaliContainer();

                    // ID is read without a NULL check and becomes the dictionary key below.
                    // Creator and the text columns map NULL to Guid.Empty or an empty string.
                    container.ID = source.GetGuid(indexID);
                    container.Creator = source.IsDBNull(indexCreator) ? System.Guid.Empty : source.GetGuid(indexCreator);
                    container.Name = source.IsDBNull(indexName) ? string.Empty : nameDeduplicator.Deduplicate(source.GetString(indexName));
                    container.Version = source.IsDBNull(indexVersion) ? string.Empty : versionDeduplicator.Deduplicate(source.GetString(indexVersion));
                    container.Description = source.IsDBNull(indexDescription) ? string.Empty : descriptionDeduplicator.Deduplicate(source.GetString(indexDescription));
                    container.PrinterICC = source.IsDBNull(indexPrinterICC) ? string.Empty : source.GetString(indexPrinterICC);

                    // CalibrationRules has no IsDBNull check, unlike the customized rules, so the
                    // loader treats it as always present.
                    string calRules = rulesDeduplicator.Deduplicate(source.GetString(indexCalibrationRules));
                    string customCalRules = source.IsDBNull(indexCustomizedCalibrationRules)
                        ? string.Empty
                        : rulesDeduplicator.Deduplicate(source.GetString(indexCustomizedCalibrationRules));
                    container.SetCalibrationRulesXml(calRules, customCalRules);

                    // NULL maps to AsIs. Otherwise Enum.Parse matches the stored text against the
                    // enum's names or numeric values and throws for text it cannot match.
                    if (source.IsDBNull(indexActivationStatus))
                    {
                        container.ActivationStatus = QUARORIO.CPTypes.ActivationStatus.AsIs;
                    }
                    else
                    {
                        container.ActivationStatus = (QUARORIO.CPTypes.ActivationStatus)System.Enum.Parse(typeof(QUARORIO.CPTypes.ActivationStatus),
                            source.GetString(indexActivationStatus));
                    }

                    if (!source.IsDBNull(indexInstallationVersion))
                    {
                        container.InstallationVersion = source.GetString(indexInstallationVersion);
                    }
                    if (!source.IsDBNull(indexInstallationDate))
                    {
                        // If the provider returns a DateTime, it is taken directly. Text is first
                        // parsed in the fixed invariant format yyyy-MM-dd HH:mm:ss.fff, meaning a
                        // four-digit year, 24-hour clock and three-digit milliseconds. Failing
                        // that, the raw value is logged and parsed with the machine's installed UI
                        // culture, which throws if that fails too.
                        if (source.GetFieldType(indexInstallationDate) == typeof(System.DateTime))
                        {
                            container.InstallationDate = source.GetDateTime(indexInstallationDate);
                        }
                        else
                        {
                            try
                            {
                                container.InstallationDate = System.DateTime.ParseExact(source.GetString(indexInstallationDate), "yyyy-MM-dd HH:mm:ss.fff",
                                    System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
                            }
                            catch (System.Exception)
                            {
                                string dateTimeString = source.GetString(indexInstallationDate);

                                global::BasicTools.Logging.Logging.LogMessage(System.String.Format("DB Problem: DateTimeFormat: {0} Region: {1}", dateTimeString,
                                    System.Globalization.CultureInfo.InstalledUICulture));
                                container.InstallationDate = System.DateTime.Parse(dateTimeString, System.Globalization.CultureInfo.InstalledUICulture);
                            }
                        }
                    }
                    if (!source.IsDBNull(indexAccountName))
                    {
                        container.AccountName = source.GetString(indexAccountName);
                    }

                    // Dictionary.Add throws on a duplicate key, so two rows with the same ID abort
                    // this read.
                    caliContainers.Add(container.ID, container);
                }
                return true;
            }))
            {
                // Runs only when Select succeeded. When TranslateToAbsolutePath returns false, the
                // stored value is kept unchanged. Deduplication happens after translation, so the
                // pooled string is the final path.
                QUARORIO.Util.Interfaces.IPathTranslate translator = UtilityFactory.GetPathTranslator(selector);
                QUARORIO.BasicTools.Util.StringDeduplicator dedup = new QUARORIO.BasicTools.Util.StringDeduplicator();
                foreach (QUARORIO.CP.CaliContainers.CaliContainer c in caliContainers.Values)
                {
                    if (!string.IsNullOrEmpty(c.PrinterICC))
                    {
                        string path = c.PrinterICC;
                        string translatedPath = string.Empty;
                        QUARORIO.Util.Interfaces.PathType pathType = QUARORIO.Util.Interfaces.PathType.Invalid;
                        if (translator.TranslateToAbsolutePath(path, ref translatedPath, ref pathType))
                        {
                            path = translatedPath;
                        }
                        c.PrinterICC = dedup.Deduplicate(path);
                    }
                }

                return caliContainers;
            }
            return null;
        }

        /// <summary>
        /// Reads detail rows as (container ID, detail) pairs rather than a dictionary, because
        /// AddDetail may be called several times for one container. Afterwards stored file paths
        /// are made absolute and repeated strings are pooled. Returns null when Select reports
        /// failure.
        /// </summary>
        private static System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.Guid, QUARORIO.CP.CaliContainers.CaliContainerDetail>>
            FillCaliContainerDetails(IDbReadonly selector, QUARORIOTable sqlLoadDetails)
        {
            sqlLoadDetails.AddStringColumn("ID");
            sqlLoadDetails.AddStringColumn("Container");
            sqlLoadDetails.AddStringColumn("Properties");
            sqlLoadDetails.AddStringColumn("MeasurementProperties");
            sqlLoadDetails.AddStringColumn("InitialCalibration");
            sqlLoadDetails.AddStringColumn("FullGamutFile");
            System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.Guid, QUARORIO.CP.CaliContainers.CaliContainerDetail>> details =
                null;
            if (selector.Select(sqlLoadDetails, (source) =>
            {
                details = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.Guid, QUARORIO.CP.CaliContainers.CaliContainerDetail>>();
                System.Int32 indexID = source.GetOrdinal("ID");
                System.Int32 indexParent = source.GetOrdinal("Container");
                System.Int32 indexProperties = source.GetOrdinal("Properties");
                System.Int32 indexMeasurementProperties = source.GetOrdinal("MeasurementProperties");
                System.Int32 indexInitialCalibration = source.GetOrdinal("InitialCalibration");
                System.Int32 indexFullGamutFile = source.GetOrdinal("FullGamutFile");
                while (source.Read())
                {
                    // Each optional column is applied only when it is not NULL, so the detail's
                    // own values stay in place otherwise. The measurement column is turned into a
                    // device object by MeasurementDeviceFactory.
                    QUARORIO.CP.CaliContainers.CaliContainerDetail detail = new QUARORIO.CP.CaliContainers.CaliContainerDetail();
                    detail.ID = source.GetGuid(indexID);
                    if (!source.IsDBNull(indexProperties))
                    {
                        detail.Properties.SetXml(source.GetString(indexProperties));
                    }
                    if (!source.IsDBNull(indexMeasurementProperties))
                    {
                        detail.UpdateMeasurement(QUARORIO.CP.CaliContainers.MeasurementDeviceFactory.CreateDevice(source.GetString(indexMeasurementProperties)));
                    }
                    if (!source.IsDBNull(indexInitialCalibration))
                    {
                        detail.InitialCalibration = source.GetString(indexInitialCalibration);
                    }
                    if (!source.IsDBNull(indexFullGamutFile))
                    {
                        detail.GamutFile = source.GetString(indexFullGamutFile);
                    }
                    // The key is the owning container's GUID, which LoadCaliContainers uses to
                    // attach the detail.
                    details.Add(new System.Collections.Generic.KeyValuePair<System.Guid, QUARORIO.CP.CaliContainers.CaliContainerDetail>(source.GetGuid(indexParent), detail));
                }
                return true;
            }))
            {
                QUARORIO.Util.Interfaces.IPathTranslate translator = UtilityFactory.GetPathTranslator(selector);
                QUARORIO.BasicTools.Util.StringDeduplicator dedupPath = new QUARORIO.BasicTools.Util.StringDeduplicator();
                QUARORIO.BasicTools.Util.StringDeduplicator dedupGamut = new QUARORIO.BasicTools.Util.StringDeduplicator();
                QUARORIO.BasicTools.Util.StringDeduplicator dedupPropertyString = new QUARORIO.BasicTools.Util.StringDeduplicator();

                foreach (System.Collections.Generic.KeyValuePair<System.Guid, QUARORIO.CP.CaliContainers.CaliContainerDetail> p in details)
                {
                    // InitialCalibration goes to the translator even when its column was NULL, and
                    // its value is kept whenever translation fails. GamutFile is translated only
                    // when it is non-empty.
                    string path = p.Value.InitialCalibration;
                    string translatedPath = string.Empty;
                    QUARORIO.Util.Interfaces.PathType pathType = QUARORIO.Util.Interfaces.PathType.Invalid;
                    if (translator.TranslateToAbsolutePath(path, ref translatedPath, ref pathType))
                    {
                        path = translatedPath;
                    }
                    p.Value.InitialCalibration = dedupPath.Deduplicate(path);
                    if (!string.IsNullOrEmpty(p.Value.GamutFile))
                    {
                        path = p.Value.GamutFile;
                        translatedPath = string.Empty;
                        pathType = QUARORIO.Util.Interfaces.PathType.Invalid;
                        if (translator.TranslateToAbsolutePath(path, ref translatedPath, ref pathType))
                        {
                            path = translatedPath;
                        }
                        p.Value.GamutFile = dedupGamut.Deduplicate(path);
                    }
                    // Properties.Version is pooled as well, through its own deduplicator.
                    p.Value.Properties.Version = dedupPropertyString.Deduplicate(p.Value.Properties.Version);
                }

                return details;
            }

            return null;
        }

        /// <summary>
        /// Reads binding rows as (container ID, binding) pairs. Unlike the other loaders, each row
        /// has its own try/catch. A row that fails to read or convert is logged and skipped, while
        /// the remaining rows still load.
        /// </summary>
        private static System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.Guid, QUARORIO.CP.CaliContainers.CaliContainer.Binding>>
            FillCaliContainerBindings(IDbReadonly selector, QUARORIOTable sqlLoadBindings)
        {
            sqlLoadBindings.AddStringColumn("ID");
            sqlLoadBindings.AddStringColumn("Container");
            sqlLoadBindings.AddStringColumn("Name");
            sqlLoadBindings.AddStringColumn("PrinterType");
            sqlLoadBindings.AddStringColumn("PaperType");
            sqlLoadBindings.AddStringColumn("Hardware");
            sqlLoadBindings.AddStringColumn("Settings");
            // IsMaster is the only numeric column. Any nonzero value counts as master: 1 or -1
            // gives true, 0 gives false.
            sqlLoadBindings.AddNumericColumn("IsMaster");
            System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.Guid, QUARORIO.CP.CaliContainers.CaliContainer.Binding>> bindings =
                null;
            if (selector.Select(sqlLoadBindings, (source) =>
            {
                bindings = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<System.Guid, QUARORIO.CP.CaliContainers.CaliContainer.Binding>>();
                System.Int32 indexID = source.GetOrdinal("ID");
                System.Int32 indexParent = source.GetOrdinal("Container");
                System.Int32 indexName = source.GetOrdinal("Name");
                System.Int32 indexPrinterType = source.GetOrdinal("PrinterType");
                System.Int32 indexPaperType = source.GetOrdinal("PaperType");
                System.Int32 indexHardware = source.GetOrdinal("Hardware");
                System.Int32 indexSettings = source.GetOrdinal("Settings");
                System.Int32 indexIsMaster = source.GetOrdinal("IsMaster");
                QUARORIO.BasicTools.Util.StringDeduplicator hardwareDeduplicator = new QUARORIO.BasicTools.Util.StringDeduplicator();
                QUARORIO.BasicTools.Util.StringDeduplicator settingsDeduplicator = new QUARORIO.BasicTools.Util.StringDeduplicator();
                QUARORIO.BasicTools.Util.StringDeduplicator nameDeduplicator = new QUARORIO.BasicTools.Util.StringDeduplicator();
                while (source.Read())
                {
                    try
                    {
                        QUARORIO.CP.CaliContainers.CaliContainer.Binding binding = new QUARORIO.CP.CaliContainers.CaliContainer.Binding();
                        binding.ID = source.GetGuid(indexID);
                        binding.Name = source.IsDBNull(indexName) ? string.Empty : nameDeduplicator.Deduplicate(source.GetString(indexName));
                        binding.PrinterType = source.GetGuid(indexPrinterType);
                        binding.PaperType = source.GetGuid(indexPaperType);
                        // Hardware and Settings have no NULL check, so a NULL there fails the
                        // read, and the catch below skips that row.
                        binding.Hardware = hardwareDeduplicator.Deduplicate(source.GetString(indexHardware));
                        binding.Settings = settingsDeduplicator.Deduplicate(source.GetString(indexSettings));
                        binding.IsMaster = source.GetInt32(indexIsMaster) != 0;
                        bindings.Add(new System.Collections.Generic.KeyValuePair<System.Guid, QUARORIO.CP.CaliContainers.CaliContainer.Binding>(source.GetGuid(indexParent), binding));
                    }
                    catch (System.Exception exc)
                    {
                        global::BasicTools.TraceBase<QUARORIO.Db.Utilities.DbEntity<QUARORIO.CP.CaliContainers.CaliContainer>>.StaticLog(exc, "Error loading CaliContainerBinding from database: ");
                    }
                }
                return true;
            }))
            {
                return bindings;
            }
            return null;
        }
    }
}
