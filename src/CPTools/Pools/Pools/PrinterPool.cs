/*
 * Holds the installed printers by ID, built by the printer type pool from the printers XML of the
 * database, along with a per-printer job count that callers set. Refresh builds a new dictionary,
 * reusing printer objects already in the pool, takes each printer's status from the status table
 * and swaps the dictionary in under the lock; Printers hands out copies. UpdatePrinterPool stores
 * a printer, puts it into the pool and, for a new printer, stores not yet calibrated calibrations
 * for the bindings that fit it. RemovePrinter marks the printer deleted, removes it, frees its
 * licence cookie and disposes it. Calibration queries go through the calibration and calibration
 * set pools of the environment, and a calibration counts only once it has been calibrated and is
 * not named Default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces.Labels;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The installed printers of the database, made by the printer type pool from their stored
    /// XML. A printer type with a licence needs a licence cookie of the product for each printer:
    /// with checkPrinterLic, a printer that gets none is not stored (new printers) or is marked
    /// with the licence error (loaded printers). The pool of the main program follows printer
    /// changes made elsewhere through the updates collector of its environment.
    /// </summary>
    public class PrinterPool : IPrinterPool
    {
        /// <summary>
        /// The calibration name of a printer calibration that has not been calibrated yet.
        /// </summary>
        private const string DefaultCaliFileName = "Default";

        /// <summary>
        /// Gives the database, printer type pool, product info, paper pools, calibration pools and
        /// defaults that the pool works with.
        /// </summary>
        private readonly PrinterPoolEnvironment _environment;
        /// <summary>
        /// Also decides whether DuplicatePrinter checks the licence of the new printer.
        /// </summary>
        private readonly bool _checkPrinterLic;
        private readonly ILabelsTool _labelsTool;
        /// <summary>
        /// One lock guards both dictionaries.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Replaced whole by Refresh and changed in place by UpdatePrinterPoolOnly and
        /// RemovePrinter.
        /// </summary>
        private Dictionary<Guid, PrinterBase> _printers = new Dictionary<Guid, PrinterBase>();
        /// <summary>
        /// Kept only in memory, so Refresh leaves it alone; an entry goes only when RemovePrinter
        /// drops its printer.
        /// </summary>
        private readonly Dictionary<Guid, int> _jobCounts = new Dictionary<Guid, int>();

        public event EventHandler<PrinterErrorMessageEventArgs> PrinterErrorStateChanged;
        public event EventHandler<EventArgs> NetworkQualityChanged;

        public PrinterPool(PrinterPoolEnvironment environment, bool checkPrinterLic, ILabelsTool labelsTool, bool followPrinterUpdates)
        {
            _environment = environment;
            _checkPrinterLic = checkPrinterLic;
            _labelsTool = labelsTool;
            // Refresh runs before the subscription, so the pool holds the stored printers as soon
            // as it is built.
            Refresh();

            CPPrinterPoolEnvironment cpEnvironment = environment as CPPrinterPoolEnvironment;
            // Only a CPPrinterPoolEnvironment with an updates collector, and only with
            // followPrinterUpdates, gets automatic refreshes; other pools change only through
            // their own calls.
            if (followPrinterUpdates && cpEnvironment != null && cpEnvironment.UpdatesCollector != null)
            {
                cpEnvironment.UpdatesCollector.UpdatesPrinterEvent += new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
            }
        }

        private void UpdatesCollector_UpdatesPrinterEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // The update items and fullRefresh are ignored; any printer update reads all printers
            // again.
            Refresh();
        }

        private IPrinterTypePool TypePool
        {
            get { return _environment.PrinterTypePool; }
        }

        private List<PrinterBase> Printers
        {
            // Returns a copy of the values, so callers can enumerate it while Refresh swaps the
            // dictionary.
            get { lock (_lock) { return _printers.Values.ToList(); } }
        }

        #region Loading and storing

        /// <summary>
        /// Reads the printers of the database again; a printer already in the pool keeps its
        /// object (and connection) and takes the stored values.
        /// </summary>
        public void Refresh()
        {
            string printersXml = string.Empty;
            // A failed read or an empty XML leaves the pool as it is, so no printer is dropped.
            if (!_environment.Db.DBCommon.GetPrinters(ref printersXml) || string.IsNullOrEmpty(printersXml))
            {
                return;
            }

            var doc = new XmlDocument();
            doc.LoadXml(printersXml);
            var printers = new Dictionary<Guid, PrinterBase>();
            // Only Printer elements with a Type/ID child are selected, so the SelectSingleNode of
            // Type/ID below never returns null.
            foreach (XmlNode node in doc.SelectNodes("//Printer[Type/ID]"))
            {
                Guid printerID, typeID;
                XmlNode idNode = node.SelectSingleNode("ID");
                // A node with a missing or unparsable ID is skipped, so that printer drops out of
                // the pool at the swap.
                if (idNode == null || !Guid.TryParse(idNode.InnerText, out printerID)
                    || !Guid.TryParse(node.SelectSingleNode("Type/ID").InnerText, out typeID))
                {
                    continue;
                }

                // GetPrinter still reads the old dictionary, so a known printer keeps its object;
                // an unknown type makes CreatePrinter return null, and such a printer, like one
                // whose XML fails, is skipped.
                PrinterBase printer = GetPrinter(printerID) ?? CreatePrinter(printerID, typeID, false);
                if (printer == null || !printer.SetXML(node.OuterXml))
                {
                    continue;
                }

                if (_checkPrinterLic)
                {
                    printer.CheckLicense(QUARORIO.Localized.Resources.Properties.Resources.PrinterPool_NoLicenseToAddPrinter);
                }

                // Stored by ID, so where the XML holds an ID twice the later node wins.
                printers[printerID] = printer;
            }

            // The lists read the printer's status: the one stored in the database.
            foreach (PrinterProperties stored in _environment.Db.DBGUI.GetPrinterStatus() ?? new PrinterProperties[0])
            {
                PrinterBase printer;
                // Status rows of printers not in the new set are ignored.
                if (printers.TryGetValue(stored.id, out printer))
                {
                    printer.PrinterStatus = stored.status;
                }
            }

            // Printers no longer in the XML drop out of the pool with this swap.
            lock (_lock)
            {
                _printers = printers;
            }
        }

        /// <summary>
        /// True where the product has a licence for the printer: types without licence, printers
        /// it knows already, or a licence cookie it can still give.
        /// </summary>
        private bool HasLicense(PrinterBase printer)
        {
            // The checks run in order, so a cookie is reserved only for a licensed printer the
            // product does not know yet; for example, a printer it already knows does not take a
            // second cookie.
            return printer.License == Licenses.LCS_NO_LICENSE
                || _environment.ProductInfo.CheckPrinter(printer.PrinterID)
                || _environment.ProductInfo.ReservePrinterCookie((uint)printer.License, printer.PrinterID);
        }

        public IQuarorioResult UpdatePrinterPool(PrinterBase printer)
        {
            // A null printer gives an error result instead of an exception.
            if (printer == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("printer"));
            }

            // The licence is checked before anything is stored, and this check may reserve a
            // cookie; a refused printer is neither stored nor added to the pool.
            if (_checkPrinterLic && !HasLicense(printer))
            {
                return QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.PrinterPool_NoLicenseToAddPrinter);
            }

            // Whether the printer is new is decided from the pool, before UpdatePrinterPoolOnly
            // adds it.
            bool isNew = GetPrinter(printer.PrinterID) == null;
            // The database reads the Printer element below the document's root.
            if (!_environment.Db.DBGUI.SetPrinter(printer.PrinterID, printer.PrinterTypeID, "<Printers>" + printer.GetXML() + "</Printers>", isNew))
            {
                // On a database failure the pool is not changed and no calibrations are made.
                return QuarorioResultFactory.GetError(QuarorioResultType.DbError);
            }

            // The pool takes this very object and replaces any earlier object with the same ID.
            IQuarorioResult result = UpdatePrinterPoolOnly(printer);
            // This must follow the pool update, because CreateDefaultPrinterCali finds the printer
            // through GetPrinter.
            if (isNew)
            {
                // A new printer gets its not yet calibrated printer calibrations, as a paper change does.
                CreateDefaultPrinterCali(printer.PrinterID);
            }

            return result;
        }

        public IQuarorioResult UpdatePrinterPoolOnly(PrinterBase printer)
        {
            if (printer == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("printer"));
            }

            lock (_lock)
            {
                // Changes only the pool; nothing is written to the database here.
                _printers[printer.PrinterID] = printer;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public bool RemovePrinter(Guid prnID)
        {
            // The printer is read before its removal, so its licence cookie can be freed and the
            // object disposed afterwards.
            PrinterBase printer = GetPrinter(prnID);
            // The database removes a printer stored as Deleted; that status is refused while a workflow or job uses it.
            if (!_environment.Db.DBCommon.SetOutputStatus(prnID, (int)QueueStatus.Deleted, string.Empty)
                || !_environment.Db.DBCommon.RemovePrinter(prnID))
            {
                return false;
            }

            if (printer != null)
            {
                // A licensed printer gives back its cookie, so another printer can reserve it.
                if (printer.License != Licenses.LCS_NO_LICENSE)
                {
                    _environment.ProductInfo.FreePrinterCookie((uint)printer.License, prnID);
                }

                printer.Dispose();
            }

            lock (_lock)
            {
                _printers.Remove(prnID);
                // The job count goes along with the printer.
                _jobCounts.Remove(prnID);
            }

            return true;
        }

        #endregion

        #region Creating printers

        public PrinterBase CreatePrinter(Guid printerID, Guid typeID, bool checkLicenses)
        {
            string typeName = TypePool.GetPrinterTypeName(typeID);
            // An unknown type ID gives null instead of an exception.
            return string.IsNullOrEmpty(typeName) ? null : TypePool.CreatePrinterFromType(typeName, checkLicenses, printerID, this);
        }

        public PrinterBase CreateNewPrinter(Guid typeID, bool checkLicenses)
        {
            PrinterBase printer = CreatePrinter(Guid.NewGuid(), typeID, checkLicenses);
            if (printer != null)
            {
                // The name starts from the type name and gets a number where it is taken, as
                // GetUnusedName shows.
                printer.PrinterName = GetUnusedName(printer.PrinterTypeName);
            }

            return printer;
        }

        public PrinterBase CreateNewPrinter(string typeName, bool checkLicenses)
        {
            PrinterBase printer = TypePool.CreatePrinterFromType(typeName, checkLicenses, Guid.NewGuid(), this);
            if (printer != null)
            {
                printer.PrinterName = GetUnusedName(printer.PrinterTypeName);
            }

            return printer;
        }

        private string GetUnusedName(string baseName)
        {
            string[] names = GetNamesFromAllPrinter();
            string name = baseName;
            // For example, with the names "Laser" and "laser (2)" in use, "Laser" is taken, "Laser
            // (2)" is taken as well because case is ignored, and the result is "Laser (3)". Only
            // printers in the pool count as used.
            for (int number = 2; names.Contains(name, StringComparer.InvariantCultureIgnoreCase); number++)
            {
                name = string.Format("{0} ({1})", baseName, number);
            }

            return name;
        }

        /// <summary>
        /// A new object of the printer with the same ID and the same stored values.
        /// </summary>
        public PrinterBase ClonePrinter(PrinterBase prnSource)
        {
            if (prnSource == null)
            {
                return null;
            }

            // The clone keeps the source's ID, and no licence is checked for it.
            PrinterBase clone = CreatePrinter(prnSource.PrinterID, prnSource.PrinterTypeID, false);
            if (clone != null)
            {
                // The stored values come through the XML first, then CopyData takes from the
                // source.
                clone.SetXML(prnSource.GetXML());
                clone.CopyData(prnSource);
            }

            return clone;
        }

        public PrinterBase ClonePrinter(Guid printerID)
        {
            return ClonePrinter(GetPrinter(printerID));
        }

        /// <summary>
        /// A new printer (new ID, unused name) with the values of the original; not yet stored.
        /// </summary>
        public PrinterBase DuplicatePrinter(PrinterBase origPrinter)
        {
            if (origPrinter == null)
            {
                return null;
            }

            // A new ID may need its own licence, so the check follows _checkPrinterLic.
            PrinterBase duplicate = CreatePrinter(Guid.NewGuid(), origPrinter.PrinterTypeID, _checkPrinterLic);
            if (duplicate == null)
            {
                return null;
            }

            // The original's XML may carry its ID, so the new ID is kept here and set back after
            // SetXML.
            Guid newID = duplicate.PrinterID;
            duplicate.SetXML(origPrinter.GetXML());
            duplicate.PrinterID = newID;
            // For example, a duplicate of "Laser" while "Laser" exists gets "Laser (2)".
            duplicate.PrinterName = GetUnusedName(origPrinter.PrinterName);
            duplicate.IsDuplicate = true;
            return duplicate;
        }

        public IPrinterPaper GetPrinterPaper(Guid printerPaperId)
        {
            // Read straight from the database, not from the cached lists of the printer paper
            // pool.
            PrinterPaper paper = _environment.Db.Entities.PrinterPaper.Get(printerPaperId);
            if (paper == null)
            {
                return null;
            }

            // A printer paper read from the database has no printer type pool, so it gets one
            // here.
            paper.PrinterTypePool = TypePool;
            return new PrinterInstancePaper(paper, _environment.PrinterPaperPool);
        }

        #endregion

        #region Calibrations

        public string GetDefaultCaliFilePathName()
        {
            return DefaultCaliFileName;
        }

        private List<PrinterCali> GetPrinterCalis(Guid printerID)
        {
            PrinterCaliColection calis;
            IQuarorioResult result = _environment.PrinterCalibrationPool.GetPrinterCaliForPrinter(printerID, out calis);
            // A failed or empty read gives an empty list, so the calibration queries then return
            // false.
            return result.Succeeded && calis != null ? calis.ToList() : new List<PrinterCali>();
        }

        private static bool IsCalibrated(PrinterCali cali)
        {
            // Both are needed: calibrated once, and not named Default, with case ignored.
            return cali.HasCalibratedOnce && !string.Equals(cali.Calibration, DefaultCaliFileName, StringComparison.InvariantCultureIgnoreCase);
        }

        private bool HasCalibration(Guid printerID, IEnumerable<Guid> bindingIDs)
        {
            var ids = new HashSet<Guid>(bindingIDs);
            // Matches the calibration's set detail against the given IDs.
            return GetPrinterCalis(printerID).Any(c => ids.Contains(c.CaliContainerDetail) && IsCalibrated(c));
        }

        public bool HasCalibration(PrinterBase printer)
        {
            return printer != null && GetPrinterCalis(printer.PrinterID).Any(IsCalibrated);
        }

        public bool HasCalibration(Guid caliContainerID, PrinterBase printer)
        {
            return HasCalibration(_environment.CaliContainerPool.Get(caliContainerID), printer);
        }

        public bool HasCalibration(IColorProcessCalibration process, Guid printerId)
        {
            // The process's binding ID is compared with the CaliContainerDetail of each
            // calibration.
            return process != null && HasCalibration(printerId, new[] { process.CaliContainerBindingID });
        }

        public bool HasCalibration(CaliContainer caliContainer, PrinterBase printerId)
        {
            // Only the bindings that support the printer are taken into account.
            return caliContainer != null && printerId != null && caliContainer.Bindings != null
                && HasCalibration(printerId.PrinterID, caliContainer.Bindings.Where(b => b.IsPrinterSupported(printerId)).Select(b => b.ID));
        }

        /// <summary>
        /// The calibration (file name) of the printer for the calibration set's binding that fits
        /// the printer, and the set's printer ICC profile.
        /// </summary>
        public bool GetPrinterCalibrationFile(Guid printerID, Guid caliContainerID, out string printerCaliFile, out string printerICC)
        {
            printerCaliFile = string.Empty;
            printerICC = string.Empty;
            PrinterBase printer = GetPrinter(printerID);
            CaliContainer container = _environment.CaliContainerPool.Get(caliContainerID);
            if (printer == null || container == null || container.Bindings == null)
            {
                return false;
            }

            // The ICC profile is set even where no calibration is found and the method returns
            // false.
            printerICC = container.PrinterICC;
            // The first supported binding that has a calibration wins.
            foreach (CaliContainer.Binding binding in container.Bindings.Where(b => b.IsPrinterSupported(printer)))
            {
                PrinterCali cali;
                if (GetPrinterCalibration(printerID, binding, out cali))
                {
                    printerCaliFile = cali.Calibration;
                    return true;
                }
            }

            return false;
        }

        public bool GetPrinterCalibration(Guid printerID, CaliContainer.Binding binding, out PrinterCali printerCali)
        {
            printerCali = null;
            if (binding == null)
            {
                return false;
            }

            // a printer calibration names a detail of the binding's set (the database joins it to the details)
            CaliContainer container = binding.ParentCaliContainer;
            // Keeps only calibrations whose detail belongs to the binding's parent set; with no
            // parent set, none are kept.
            List<PrinterCali> calis = GetPrinterCalis(printerID).Where(c => container != null && container.DetailList.ContainsKey(c.CaliContainerDetail)).ToList();
            // A calibration that is not custom comes first; a custom one is used only where no
            // other exists.
            printerCali = calis.FirstOrDefault(c => !c.IsCustom) ?? calis.FirstOrDefault();
            return printerCali != null;
        }

        public void CreateDefaultPrinterCali(Guid printerID)
        {
            PrinterBase printer = GetPrinter(printerID);
            if (printer == null)
            {
                return;
            }

            // The calibration set pool decides which bindings fit the printer.
            foreach (CaliContainer.Binding binding in _environment.CaliContainerPool.GetCaliContainerBindings(printer))
            {
                CreateDefaultPrinterCali(printerID, binding);
            }
        }

        public void CreateDefaultPrinterCali(CaliContainer newCaliCont)
        {
            if (newCaliCont == null || newCaliCont.Bindings == null)
            {
                return;
            }

            // Every installed printer is matched with every binding of the new set that supports
            // it.
            foreach (PrinterBase printer in Printers)
            {
                foreach (CaliContainer.Binding binding in newCaliCont.Bindings.Where(b => b.IsPrinterSupported(printer)))
                {
                    CreateDefaultPrinterCali(printer.PrinterID, binding);
                }
            }
        }

        /// <summary>
        /// Stores a not yet calibrated printer calibration for the binding, where the printer has
        /// none for it.
        /// </summary>
        private void CreateDefaultPrinterCali(Guid printerID, CaliContainer.Binding binding)
        {
            PrinterCali existing;
            // Nothing is stored where the printer already has a calibration for the binding's set,
            // or where the set has no details to name.
            if (GetPrinterCalibration(printerID, binding, out existing) || binding.ParentCaliContainer == null
                || binding.ParentCaliContainer.DetailList.Count == 0)
            {
                return;
            }

            PrinterCali cali = PrinterCali.Create();
            cali.ID = Guid.NewGuid();
            cali.Printer = printerID;
            // The first detail key of the parent set is used as the calibration's detail.
            cali.CaliContainerDetail = binding.ParentCaliContainer.DetailList.Keys.First();
            cali.PaperType = binding.PaperType;
            cali.Hardware = binding.Hardware;
            cali.Settings = binding.Settings;
            // The Default name makes IsCalibrated treat this entry as not calibrated.
            cali.Calibration = DefaultCaliFileName;
            _environment.PrinterCalibrationPool.SetPrinterCali(cali);
        }

        #endregion

        #region Connections and state

        /// <summary>
        /// Connects every printer and passes on its error and network quality changes.
        /// </summary>
        public void InitPrinterConnections()
        {
            foreach (PrinterBase printer in Printers)
            {
                // Removing each handler before adding it keeps repeated calls from subscribing
                // twice.
                printer.PrinterErrorStateChanged -= Printer_PrinterErrorStateChanged;
                printer.PrinterErrorStateChanged += Printer_PrinterErrorStateChanged;
                printer.NetworkQualityChanged -= Printer_NetworkQualityChanged;
                printer.NetworkQualityChanged += Printer_NetworkQualityChanged;
                // The handlers are in place before the connection starts, so its first events are
                // passed on.
                printer.EstablishConnection();
            }
        }

        private void Printer_PrinterErrorStateChanged(object sender, PrinterErrorMessageEventArgs e)
        {
            // The sender passed on is the printer, not the pool.
            PrinterErrorStateChanged?.Invoke(sender, e);
        }

        private void Printer_NetworkQualityChanged(object sender, EventArgs e)
        {
            NetworkQualityChanged?.Invoke(sender, e);
        }

        public bool HasPrintersWithLowNetworkQuality
        {
            get
            {
                // Both a ping timeout and a ping delay count as low quality.
                return Printers.Any(p => p.NetworkQualityState == NetworkQuality.PingTimeout || p.NetworkQualityState == NetworkQuality.PingDelay);
            }
        }

        public bool SetPrinterStatus(Guid printerID, int status, string message)
        {
            PrinterBase printer = GetPrinter(printerID);
            if (printer == null)
            {
                return false;
            }

            // The object takes the new status before the database write, and keeps it even where
            // the write fails.
            printer.PrinterStatus = (QueueStatus)status;
            if (!string.IsNullOrEmpty(message))
            {
                // An empty message leaves the printer's errors as they are.
                printer.SetError(ErrorType.PrinterState, message);
            }

            // The status of the list and the queue is the one stored in the database.
            return _environment.Db.DBCommon.SetOutputStatus(printerID, status, message);
        }

        public bool SetPrinterAction(Guid printerID, PrinterActionType action, string actionXml)
        {
            // Each action gets a new ID, so repeated actions are stored as separate entries.
            return _environment.Db.Entities.PrinterAction.Set(printerID, Guid.NewGuid(), action, actionXml);
        }

        public int GetPrinterJobCount(Guid iPrinterId)
        {
            lock (_lock)
            {
                int count;
                // A printer without a set count gives 0.
                return _jobCounts.TryGetValue(iPrinterId, out count) ? count : 0;
            }
        }

        public void SetPrinterJobCount(Guid iPrinterId, int iJobCount)
        {
            lock (_lock)
            {
                _jobCounts[iPrinterId] = iJobCount;
            }
        }

        public IPrinterBaseInfo[] GetNetworkDiscoveredPrinters()
        {
            System.Collections.ArrayList found;
            TypePool.GetPrinterSearchList(out found);
            // Entries that are not IPrinterBaseInfo are left out.
            return found.OfType<IPrinterBaseInfo>().ToArray();
        }

        /// <summary>
        /// The pool runs no discovery service of its own, so there is nothing to stop.
        /// </summary>
        public void StopNetworkDiscoveryService()
        {
        }

        #endregion

        #region Queries

        public bool HasInstalledPrinters
        {
            get { lock (_lock) { return _printers.Count > 0; } }
        }

        public LengthUnit GetDefaultLenghtUnit()
        {
            return _environment.Defaults.DefaultUnit;
        }

        public KeyValuePair<string, Guid>[] GetAllActivatedPrinterTypes(PrinterTypeFilter printerTypeFilter)
        {
            // Each pair holds the type name as key and the type ID as value.
            return TypePool.GetActivatedFilteredPrinterTypeIds(printerTypeFilter).ToArray();
        }

        public Guid[] GetAllActivatedPrinterTypeIDs(PrinterTypeFilter printerTypeFilter)
        {
            return TypePool.GetActivatedFilteredPrinterTypeIds(printerTypeFilter).Values.ToArray();
        }

        public string[] GetAllActivatedPrinterTypeNames(PrinterTypeFilter printerTypeFilter)
        {
            return TypePool.GetActivatedFilteredPrinterTypeIds(printerTypeFilter).Keys.ToArray();
        }

        public List<Guid> GetAllPapersInInstalledPrinters()
        {
            // Guid.Empty is left out, so printers without a paper type add nothing.
            return Printers.Select(p => p.Media.PaperType).Where(id => id != Guid.Empty).Distinct().ToList();
        }

        public List<PrinterBase> GetAllInstalledPrinters()
        {
            // Returns a copy, so changes to the list leave the pool alone.
            return Printers;
        }

        public string[] GetNamesFromAllPrinter()
        {
            return Printers.Select(p => p.PrinterName).ToArray();
        }

        public PrinterBase[] GetAllPrinters()
        {
            return Printers.ToArray();
        }

        public PrinterBase[] GetAllPrinters(IEnumerable<Guid> printerTypeIDs)
        {
            var typeIDs = new HashSet<Guid>(printerTypeIDs ?? new Guid[0]);
            // A null filter becomes empty and gives an empty array.
            return Printers.Where(p => typeIDs.Contains(p.PrinterTypeID)).ToArray();
        }

        public PrinterBase GetPrinter(Guid printerID)
        {
            lock (_lock)
            {
                PrinterBase printer;
                return _printers.TryGetValue(printerID, out printer) ? printer : null;
            }
        }

        public PrinterBase GetPrinter(string printerName)
        {
            // The name is compared ignoring case; the first match wins.
            return Printers.FirstOrDefault(p => string.Equals(p.PrinterName, printerName, StringComparison.InvariantCultureIgnoreCase));
        }

        public string GetPrinterName(Guid printerID)
        {
            PrinterBase printer = GetPrinter(printerID);
            // An unknown printer gives an empty name, as GetPrinterTypeID gives Guid.Empty.
            return printer != null ? printer.PrinterName : string.Empty;
        }

        public Guid GetPrinterTypeID(Guid printerID)
        {
            PrinterBase printer = GetPrinter(printerID);
            return printer != null ? printer.PrinterTypeID : Guid.Empty;
        }

        public bool IsPrinterTypeInUse(Guid printerTypeID)
        {
            return Printers.Any(p => p.PrinterTypeID == printerTypeID);
        }

        /// <summary>
        /// The paper size of the printer's media, its type settings and its borderless job
        /// settings.
        /// </summary>
        public bool GetPaperSizes(Guid printerID, ref PaperSizeSettings actualPaperSizeSettings, ref PrinterTypeSettings printerTypeSettings, ref bool printHorBorderless, ref bool printVerBorderless)
        {
            PrinterBase printer = GetPrinter(printerID);
            if (printer == null)
            {
                return false;
            }

            actualPaperSizeSettings = _environment.PaperPool.GetPaperSizeSettings(printer.Media.PaperSize);
            // The printer's own type settings come first, then those of the type pool.
            printerTypeSettings = printer.PrinterTypeSettings ?? TypePool.GetTypeSettingsForPrinter(printer.PrinterTypeID);
            printHorBorderless = printer.CurrentJobSettings.HorizontalBorderless;
            printVerBorderless = printer.CurrentJobSettings.VerticalBorderless;
            // The ref values are set even where the result is false.
            return actualPaperSizeSettings != null && printerTypeSettings != null;
        }

        public IList<string> InUsePaper(Guid paperId)
        {
            return Printers.Where(p => p.Media.PaperType == paperId).Select(p => p.PrinterName).ToList();
        }

        public IList<string> InUseStrip(Guid stripId)
        {
            string id = stripId.ToString();
            // Looks for the strip ID's text anywhere in the strip XML, ignoring case.
            return Printers.Where(p => !string.IsNullOrEmpty(p.StripXml) && p.StripXml.IndexOf(id, StringComparison.OrdinalIgnoreCase) >= 0)
                .Select(p => p.PrinterName).ToList();
        }

        public List<Guid> GetPrintersForThisType(Guid printerTypeID)
        {
            return Printers.Where(p => p.PrinterTypeID == printerTypeID).Select(p => p.PrinterID).ToList();
        }

        public PrinterBase[] GetPrintersForPaperType(Guid paperType)
        {
            return Printers.Where(p => p.Media.PaperType == paperType).ToArray();
        }

        public string GetTypeName(Guid id)
        {
            return TypePool.GetPrinterTypeName(id);
        }

        #endregion
    }
}
