/*
 * Keeps two in-memory lists read from the database: the advanced paper settings of printer types
 * and the papers of single printers. Load builds both lists outside the lock and swaps them in
 * together. Readers work on copies taken under the lock, so a query never holds the lock while it
 * filters. Every write goes to the database first and then calls Load, so the lists only ever show
 * stored state. Load hands each entry the printer type pool as Init last set it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CP.DatabaseTab;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.System;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The papers of the printer types (advanced paper settings, table PrinterTypePaper) and of
    /// the printers (table PrinterPaper). Built in two steps: PreInit with the paper pool, Init
    /// once the printer type pool exists, because the advanced settings are made by the printer
    /// models. Writes go to the database, then the pool reads again.
    /// </summary>
    public class PrinterPaperPool : IPrinterPaperPool
    {
        private readonly ICPDatabase _db;
        /// <summary>
        /// Guards the swap of both lists and the copies taken by TypePapers and Papers.
        /// </summary>
        private readonly object _lock = new object();
        private IPaperPool _paperPool;
        private IPrinterTypePool _printerTypePool;
        /// <summary>
        /// Replaced whole by Load and never changed in place, so a copy taken under the lock is
        /// always one consistent set.
        /// </summary>
        private List<PrinterTypePaper> _printerTypePapers = new List<PrinterTypePaper>();
        private List<PrinterPaper> _printerPapers = new List<PrinterPaper>();

        public event PrinterTypePaperChangedEventHandler PrinterTypePaperChanged;
        public event EventHandler<EntityChangedEventArgs> PrinterTypePaperPoolChanged;

        public PrinterPaperPool(ICPDatabase db)
        {
            _db = db;
        }

        public void PreInit(IPaperPool paperPool)
        {
            _paperPool = paperPool;
        }

        public void Init(IPaperPool paperPool, IPrinterTypePool printerTypePool)
        {
            _paperPool = paperPool;
            _printerTypePool = printerTypePool;
            Load();
        }

        private void Load()
        {
            // A null result from the database counts as empty; each stored assignment becomes a
            // PrinterTypePaper built with the printer type pool.
            var typePapers = (_db.Entities.PrinterTypePaper.Get() ?? new PrinterTypePaperAssignment[0])
                .Select(a => PrinterTypePaper.Create(_printerTypePool, a)).ToList();
            var printerPapers = (_db.Entities.PrinterPaper.Get() ?? new PrinterPaper[0]).ToList();
            foreach (PrinterPaper paper in printerPapers)
            {
                // The printer papers come from the database without the printer type pool, so it
                // is set here before they reach the pool.
                paper.PrinterTypePool = _printerTypePool;
            }

            // Both lists are swapped in one locked step, so a reader never gets a new list of one
            // kind next to an old list of the other.
            lock (_lock)
            {
                _printerTypePapers = typePapers;
                _printerPapers = printerPapers;
            }
        }

        private List<PrinterTypePaper> TypePapers
        {
            // Returns a copy, so callers can enumerate it while Load swaps the field.
            get { lock (_lock) { return _printerTypePapers.ToList(); } }
        }

        private List<PrinterPaper> Papers
        {
            get { lock (_lock) { return _printerPapers.ToList(); } }
        }

        #region Printer type papers

        public PrinterTypePaper[] GetAllAdvancedPaperSettings()
        {
            return TypePapers.ToArray();
        }

        public List<Guid> GetAllPrinterTypeIDsForPaperType(Guid paperType)
        {
            // Distinct leaves each printer type once, even where several entries name the same
            // pair.
            return TypePapers.Where(p => p.PaperType == paperType).Select(p => p.PrinterType).Distinct().ToList();
        }

        public List<Guid> GetAllPaperTypeIDsForPrinterType(Guid printerType)
        {
            return TypePapers.Where(p => p.PrinterType == printerType).Select(p => p.PaperType).Distinct().ToList();
        }

        public PrinterTypePaper GetAdvancedPaperSettings(Guid paperType, Guid printerType)
        {
            // Takes the first match; null where the printer type has no settings for the paper
            // type.
            return TypePapers.FirstOrDefault(p => p.PaperType == paperType && p.PrinterType == printerType);
        }

        public List<PrinterTypePaper> GetAdvancedPaperSettings(Guid printerType)
        {
            return TypePapers.Where(p => p.PrinterType == printerType).ToList();
        }

        public bool AssignPrinterTypesToPaperWithAdvSettingsAndUpdatePrinterPaperPool(
            IEnumerable<PrinterTypePaperAssignment> assignmentsToAdd,
            IEnumerable<PrinterTypePaperAssignment> assignmentToRemove)
        {
            // A null argument becomes an empty list, so a caller can pass only additions or only
            // removals.
            List<PrinterTypePaperAssignment> add = assignmentsToAdd != null ? assignmentsToAdd.ToList() : new List<PrinterTypePaperAssignment>();
            List<PrinterTypePaperAssignment> remove = assignmentToRemove != null ? assignmentToRemove.ToList() : new List<PrinterTypePaperAssignment>();

            bool result = true;
            // Removals run before additions, so an assignment named in both lists is removed and
            // then set again.
            if (remove.Count > 0)
            {
                // With &=, one failing call makes the method return false, but the other call
                // still runs and the pool still reloads.
                result &= _db.Entities.PrinterTypePaper.Remove(remove);
            }

            if (add.Count > 0)
            {
                result &= _db.Entities.PrinterTypePaper.Set(add);
            }

            // The pool reloads even after a failed write, so it matches what the database holds;
            // the paper pool is told only after this reload.
            Load();
            _paperPool.UpdatePrinterAssignmentsInPaperPool();

            // One event per changed pair, additions first; a pair named in both lists raises two
            // events.
            foreach (PrinterTypePaperAssignment changed in add.Concat(remove))
            {
                PrinterTypePaperChanged?.Invoke(this, new PrinterPaperChangedEventArgs(changed.PaperType, changed.PrinterType));
            }

            // For example, adding (A,P1) and (A,P2) and removing (B,P1) raises three pair events
            // and then one pool event for paper types [A, B].
            PrinterTypePaperPoolChanged?.Invoke(this, new EntityChangedEventArgs(add.Concat(remove).Select(a => a.PaperType).Distinct().ToArray()));
            return result;
        }

        #endregion

        #region Printer papers

        public PrinterPaper GetPrinterPaper(Guid paperType, Guid printer)
        {
            return Papers.FirstOrDefault(p => p.PaperTypeID == paperType && p.PrinterID == printer);
        }

        /// <summary>
        /// The printer's own paper; where the printer has none yet, a new one made from the
        /// printer type's paper (saved once its owner saves it). Null where the printer type does
        /// not use the paper type.
        /// </summary>
        public IPrinterPaper GetPrinterInstancePaper(Guid paperType, Guid printerType, Guid printer)
        {
            // Unlike GetPrinterPaper, the printer type must match as well, so a stored paper of
            // another printer type is not used.
            PrinterPaper paper = Papers.FirstOrDefault(p => p.PaperTypeID == paperType && p.PrinterTypeID == printerType && p.PrinterID == printer);
            if (paper == null)
            {
                PrinterTypePaper typePaper = GetAdvancedPaperSettings(paperType, printerType);
                if (typePaper == null)
                {
                    return null;
                }

                // The printer type pool is set only where the entry has none, before a printer
                // paper is made from it.
                if (typePaper.PrinterTypePool == null)
                {
                    typePaper.PrinterTypePool = _printerTypePool;
                }

                // The new paper exists only in memory and is not added to _printerPapers, so each
                // call until it is stored gives a new object.
                paper = PrinterPaper.CreatePrinterPaper(typePaper, printer);
            }

            return new PrinterInstancePaper(paper, this);
        }

        public List<IPrinterPaper> GetAllPrinterPapersForPrinterType(Guid printerType, Guid printer)
        {
            // Makes one paper per advanced setting of the type; GetPrinterInstancePaper reads the
            // lists again, so a setting removed by a Load in between gives null, which is dropped.
            return GetAdvancedPaperSettings(printerType)
                .Select(t => GetPrinterInstancePaper(t.PaperType, printerType, printer))
                .Where(p => p != null)
                .ToList();
        }

        public bool UpdatePrinterPaper(PrinterPaper printerPaper, bool doPoolUpdate)
        {
            bool result = _db.Entities.PrinterPaper.Set(printerPaper);
            // With doPoolUpdate false, a caller can store several papers and reload only once at
            // the end.
            if (doPoolUpdate)
            {
                UpdatePrinterPaperPool();
            }

            return result;
        }

        public bool UpdatePrinterPaper(List<IPrinterPaper> printerPapers, bool doPoolUpdate)
        {
            // Papers that ToEntities cannot resolve are left out of the write without an error.
            bool result = _db.Entities.PrinterPaper.Set(ToEntities(printerPapers));
            if (doPoolUpdate)
            {
                UpdatePrinterPaperPool();
            }

            return result;
        }

        public bool RemovePrinterPapers(List<IPrinterPaper> printerPapers, bool removePrinterTypePaper)
        {
            bool result = _db.Entities.PrinterPaper.Remove(ToEntities(printerPapers), removePrinterTypePaper);
            // The pool reloads after every removal, whatever the database returned.
            UpdatePrinterPaperPool();
            return result;
        }

        public bool UpdatePrinterPaperPool()
        {
            Load();
            // Always returns true, since Load gives no result.
            return true;
        }

        private List<PrinterPaper> ToEntities(IEnumerable<IPrinterPaper> printerPapers)
        {
            var result = new List<PrinterPaper>();
            foreach (IPrinterPaper printerPaper in printerPapers ?? new IPrinterPaper[0])
            {
                // A wrapper gives its own entity, including one not yet stored; any other
                // IPrinterPaper is fetched by ID, and one not found is skipped.
                PrinterInstancePaper instance = printerPaper as PrinterInstancePaper;
                PrinterPaper paper = instance != null ? instance.Paper : _db.Entities.PrinterPaper.Get(printerPaper.ID);
                if (paper != null)
                {
                    result.Add(paper);
                }
            }

            return result;
        }

        #endregion
    }
}
