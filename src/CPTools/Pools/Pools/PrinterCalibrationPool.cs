/*
 * Keeps all printer calibrations in one list loaded through the entity layer and answers every
 * query by copying the matching entries out under a lock. Each single write or removal goes to the
 * database first and changes the list only when that succeeds. Calls that take the XML class form
 * are converted by serializing it to text and parsing that with PrinterCali.Create, and
 * GetPrinterCaliOrCustom converts back through GetXml. Batch writes and removals stop at the first
 * failure, and the items done before it stay done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.XmlClasses.PrinterCali;
using QUARORIO.XmlClasses.PrinterCaliSingle;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The printer calibrations (one per printer and calibration set detail, plus the custom ones)
    /// of the database, read through the entity layer and kept in memory. Writes go to the
    /// database first and then replace the kept entry; Update reads all again.
    /// </summary>
    public class PrinterCalibrationPool : IPrinterCalibrationPool
    {
        private readonly ICPDatabase _db;
        private readonly object _lock = new object();
        /// <summary>
        /// Replaced whole by Load and changed entry by entry by Keep and the removals.
        /// </summary>
        private List<QUARORIO.CP.Printer.PrinterCali> _calis = new List<QUARORIO.CP.Printer.PrinterCali>();
        /// <summary>
        /// Set on the first clean-up call and never reset, so the database clean-up runs at most
        /// once for each pool.
        /// </summary>
        private bool _cleanedUp;

        public PrinterCalibrationPool(ICPDatabase db, IUpdatesCollector updatesCollector)
        {
            _db = db;
            Load();
        }

        private void Load()
        {
            // The database is read outside the lock. A null collection becomes an empty list.
            PrinterCaliColection calis = _db.Entities.PrinterCali.Get();
            lock (_lock)
            {
                _calis = calis != null ? calis.ToList() : new List<QUARORIO.CP.Printer.PrinterCali>();
            }
        }

        private PrinterCaliColection Select(Func<QUARORIO.CP.Printer.PrinterCali, bool> predicate)
        {
            var result = new PrinterCaliColection();
            lock (_lock)
            {
                // Copies the matches into a new collection so callers can enumerate without the
                // lock. The calibration objects are shared.
                result.AddRange(_calis.Where(predicate));
            }

            return result;
        }

        private void Keep(QUARORIO.CP.Printer.PrinterCali printerCali)
        {
            lock (_lock)
            {
                // Removing before adding keeps at most one entry per id, and the entry moves to
                // the end of the list.
                _calis.RemoveAll(c => c.ID == printerCali.ID);
                _calis.Add(printerCali);
            }
        }

        private static QUARORIO.CP.Printer.PrinterCali FromXmlClass(PrinterCalibration printerCali)
        {
            // Serializes the XML class to text and lets PrinterCali.Create parse it.
            // SetPrinterCali and SetPrelinPrinterCaliPart both check the result for null.
            var serializer = new XmlSerializer(typeof(PrinterCalibration));
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, printerCali);
                return QUARORIO.CP.Printer.PrinterCali.Create(writer.ToString());
            }
        }

        public IQuarorioResult GetCustomPrinterCalisForPrinter(Guid printerID, out PrinterCaliColection printerCalis)
        {
            // Always succeeds. No match gives an empty collection.
            printerCalis = Select(c => c.Printer == printerID && c.IsCustom);
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult GetPrinterCaliByCaliDetailAndPrinter(Guid caliDetailID, Guid printerID, out PrinterCaliColection printerCalis)
        {
            printerCalis = Select(c => c.Printer == printerID && c.CaliContainerDetail == caliDetailID);
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult SetPrinterCali(QUARORIO.CP.Printer.PrinterCali printerCali)
        {
            // A null calibration and a failed database write return the same error, and the list
            // is left unchanged.
            if (printerCali == null || !_db.Entities.PrinterCali.Set(printerCali))
                return QuarorioResultFactory.GetCustomError("The printer calibration could not be written to the database.");

            Keep(printerCali);
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult SetPrinterCali(PrinterCalibration printerCali)
        {
            return SetPrinterCali(FromXmlClass(printerCali));
        }

        public IQuarorioResult SetPrinterCalis(PrinterCaliColection printerCalis)
        {
            // Stops at the first failure. Calibrations before it stay written and kept.
            foreach (QUARORIO.CP.Printer.PrinterCali printerCali in printerCalis)
            {
                IQuarorioResult result = SetPrinterCali(printerCali);
                if (!result.Succeeded)
                    return result;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Takes over only the separate prelinearization of the given calibration, when it is of
        /// the measured kind, into the stored calibration of the same id; a calibration not stored
        /// yet is written whole.
        /// </summary>
        public IQuarorioResult SetPrelinPrinterCaliPart(PrinterCalibration printerCalis, PreLinType measuredPrelinPart)
        {
            QUARORIO.CP.Printer.PrinterCali measured = FromXmlClass(printerCalis);
            if (measured == null)
                return QuarorioResultFactory.GetCustomError("The printer calibration could not be read.");

            // Reads the stored calibration from the database, not from the kept list.
            QUARORIO.CP.Printer.PrinterCali stored = _db.Entities.PrinterCali.Get(measured.ID);
            if (stored == null)
                return SetPrinterCali(measured);

            // Takes over the prelinearization only when the measured one exists and its PrelinType
            // equals measuredPrelinPart. Otherwise the stored calibration is written back as it
            // was.
            if (measured.PrinterCaliSeparatPrelinearization != null
                && measured.PrinterCaliSeparatPrelinearization.PrelinType == measuredPrelinPart)
            {
                stored.PrinterCaliSeparatPrelinearization = measured.PrinterCaliSeparatPrelinearization;
            }

            return SetPrinterCali(stored);
        }

        public PrinterCaliColection Get()
        {
            return Select(c => true);
        }

        public PrinterCaliColection Get(CaliContainer caliContainer)
        {
            // Matches against the container's detail ids. A container without a DetailList gives
            // an empty collection.
            return Select(c => caliContainer.DetailList != null && caliContainer.DetailList.ContainsKey(c.CaliContainerDetail));
        }

        public IQuarorioResult GetPrinterCaliForPrinter(Guid printerID, out PrinterCaliColection printerCaliCollection)
        {
            printerCaliCollection = Select(c => c.Printer == printerID);
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult GetPrinterCaliOrCustom(Guid caliID, out QUARORIO.CP.Printer.PrinterCali printerCali)
        {
            // Looks in the kept list first and only then asks the database. A calibration found in
            // the database is returned but not added to the list.
            printerCali = Select(c => c.ID == caliID).FirstOrDefault() ?? _db.Entities.PrinterCali.Get(caliID);
            return printerCali != null
                ? QuarorioResultFactory.GetSuccess()
                : QuarorioResultFactory.GetCustomError("Printer calibration " + caliID + " not found.");
        }

        public IQuarorioResult GetPrinterCaliOrCustom(Guid caliID, out PrinterCalibrations printerCali)
        {
            printerCali = null;
            QUARORIO.CP.Printer.PrinterCali found;
            IQuarorioResult result = GetPrinterCaliOrCustom(caliID, out found);
            if (!result.Succeeded)
                return result;

            var serializer = new XmlSerializer(typeof(PrinterCalibrations));
            // Converts through XML text: the GetXml output of the found calibration is
            // deserialized into PrinterCalibrations.
            using (var reader = new StringReader(found.GetXml()))
            {
                printerCali = (PrinterCalibrations)serializer.Deserialize(reader);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult RemovePrinterCalibration(Guid printerCali)
        {
            // The list changes only after the database removal succeeds.
            if (!_db.Entities.PrinterCali.RemovePrinterCalibration(printerCali))
                return QuarorioResultFactory.GetCustomError("The printer calibration could not be removed.");

            lock (_lock)
            {
                _calis.RemoveAll(c => c.ID == printerCali);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Works only on the first call.
        /// </summary>
        public IQuarorioResult CleanUpUnusedPrinterCalies(IList<Guid> printerIDs)
        {
            if (_cleanedUp)
                return QuarorioResultFactory.GetSuccess();

            _cleanedUp = true;
            // The results of the per-printer clean-ups are not checked. Update then reloads the
            // whole list.
            foreach (Guid printerID in printerIDs)
                _db.Entities.PrinterCali.CleanUpUnusedPrinterCalies(printerID);

            return Update();
        }

        public IQuarorioResult RemovePrinterCalibrationsForPrinter(Guid prnID)
        {
            // Select returns a copy, so removing entries from _calis inside this loop is allowed.
            foreach (QUARORIO.CP.Printer.PrinterCali printerCali in Select(c => c.Printer == prnID))
            {
                IQuarorioResult result = RemovePrinterCalibration(printerCali.ID);
                if (!result.Succeeded)
                    return result;
            }

            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult Update()
        {
            try
            {
                Load();
            }
            catch (Exception ex)
            {
                // A failed database read becomes an error result and leaves the previous list in
                // place, since Load swaps the list only after the read.
                return QuarorioResultFactory.GetErrorFromException(ex);
            }

            return QuarorioResultFactory.GetSuccess();
        }
    }
}
