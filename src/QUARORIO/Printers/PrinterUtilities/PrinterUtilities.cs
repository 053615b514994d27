/*
 * Holds two helpers: one for network printer discovery and one for collecting paper names.
 * BonjourPrinters browses the local domain over DNS-SD for "_printer._tcp" services and starts
 * resolving each one as it appears. Every access to its list happens under a lock on that list.
 * StartListening must run before any results appear, and StopListening detaches and disposes the
 * browser and stops every resolver. NativePaperUtilities builds a temporary environment for each
 * model in a fixed set of printer models, asks the model for its native paper names and merges the
 * names without duplicates.
 */
namespace QUARORIO.Printers.PrinterUtilities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using QUARORIO.CP.Zeroconfig;
    using QUARORIO.CP.Zeroconfig.Interfaces;
    using QUARORIO.Tools;
    using QUARORIO.CP.Printer;
    using QUARORIO.CPTypes.Printer;
    using QUARORIO.CPTypes.System;
    using QUARORIO.Printers.CanoniPF;
    using QUARORIO.Printers.Canon;
    using QUARORIO.Printers.HP;
    using QUARORIO.Printers.Mimaki.JV33;
    using QUARORIO.Printers.Mimaki.UJF706;
    using QUARORIO.Printers.Roland.VersaCamm;
    using QUARORIO.Printers.Roland.VersaUV;

    public class BonjourPrinters
    {
        #region Private Members

        /// <summary>
        /// Holds every service the browser reported, resolved or not; the list object also serves
        /// as the lock.
        /// </summary>
        private readonly IList<IResolvableService> _printers = new List<IResolvableService>();
        /// <summary>
        /// Null until StartListening runs and again after StopListening.
        /// </summary>
        private ServiceBrowser _browser;

        #endregion Private Members

        #region Public Methods

        public IList<IResolvableService> GetBonjourPrinters()
        {
            lock (_printers)
            {
                // Returns a filtered copy, so callers can iterate it without the lock while the
                // browser goes on adding or removing entries; services still resolving are left
                // out.
                return _printers.Where(x => x.IsResolved).ToList();
            }
        }

        public void StartListening()
        {
            // Stops and clears any resolvers from an earlier session before a new browser is
            // created.
            StopAndRemoveAllResolver();

            try
            {
                _browser = new ServiceBrowser();
                _browser.ServiceAdded += OnServiceAdded;
                _browser.ServiceRemoved += OnServiceRemoved;

                // Searches the "local" domain for "_printer._tcp" services over any address
                // protocol; if creating or starting the browser throws, the exception is logged
                // and no services are found.
                _browser.Browse(0, AddressProtocol.Any, "_printer._tcp", "local");
            }
            catch (Exception ex)
            {
                global::BasicTools.Logging.Logging.LogException(ex);
            }
        }

        public void StopListening()
        {
            // When the browser was never started or is already stopped, the browser steps are
            // skipped and the resolvers are still cleared.
            if (null != _browser)
            {
                // Handlers are detached before Stop, so later browser events no longer reach this
                // object.
                _browser.ServiceAdded -= OnServiceAdded;
                _browser.ServiceRemoved -= OnServiceRemoved;
                _browser.Stop();
                _browser.Dispose();
                _browser = null;
            }
            StopAndRemoveAllResolver();
        }

        #endregion Public Methods

        #region Event Handler

        private void OnServiceAdded(object o, ServiceBrowseEventArgs args)
        {
            var resolver = args.Service;
            // Resolution starts and the service is listed at once; it appears in
            // GetBonjourPrinters only once IsResolved becomes true.
            resolver.StartResolve();
            lock (_printers)
            {
                _printers.Add(resolver);
            }
        }

        private void OnServiceRemoved(object o, ServiceBrowseEventArgs args)
        {
            var resolver = args.Service;

            lock (_printers)
            {
                // A removal for a service this object never listed is ignored; the match depends
                // on the service's equality.
                if (_printers.Contains(resolver))
                {
                    resolver.Stop();
                    _printers.Remove(resolver);
                }
            }
        }

        #endregion Event Handler

        #region Private Methods

        private void StopAndRemoveAllResolver()
        {
            lock (_printers)
            {
                foreach (IResolvableService resolver in _printers)
                {
                    // Each resolver is stopped before the list is cleared, so none is left running
                    // without a reference.
                    resolver.Stop();
                }
                _printers.Clear();
            }
        }

        #endregion Private Methods
    }

    public static class NativePaperUtilities
    {
        /// <summary>
        /// Queries seventeen printer models in a fixed order. A model that returns null adds
        /// nothing. Distinct keeps the first occurrence of each name, so a paper offered by several
        /// models appears once, at the position of the first model that lists it.
        /// </summary>
        public static List<string> GetNativePapers(ICPSystem cpSystem)
        {
            List<string> ctpPapers = new List<string>();
            List<string> papers = new List<string>();  
            
            papers = GetNativePapersFromPrinter(new CanoniPF6300S(), cpSystem);
            if (papers != null)
                ctpPapers.AddRange(papers);

            papers = GetNativePapersFromPrinter(new CanoniPF6450(), cpSystem);
            if (papers != null)
                ctpPapers.AddRange(papers);

            papers = GetNativePapersFromPrinter(new CanoniPF6460(), cpSystem);
            if (papers != null)
                ctpPapers.AddRange(papers);

            papers = GetNativePapersFromPrinter(new CanoniPF8310S(), cpSystem);
            if (papers != null)
                ctpPapers.AddRange(papers);

            papers = GetNativePapersFromPrinter(new CanoniPF8410S(), cpSystem);
            if (papers != null)
                ctpPapers.AddRange(papers);

            papers = GetNativePapersFromPrinter(new CanoniPF6350(), cpSystem);
            if (papers != null)
                ctpPapers.AddRange(papers);

            papers = GetNativePapersFromPrinter(new CanoniPF8310(), cpSystem);
            if (papers != null)
                ctpPapers.AddRange(papers);

            papers = GetNativePapersFromPrinter(new HPZ2100_44(), cpSystem);
            if (papers != null)
                ctpPapers.AddRange(papers);

            papers = GetNativePapersFromPrinter(new HPZ3100_44(), cpSystem);
            if (papers != null)
                ctpPapers.AddRange(papers);

            papers = GetNativePapersFromPrinter(new HPZ3200_44(), cpSystem);
            if (papers != null)
                ctpPapers.AddRange(papers);

            papers = GetNativePapersFromPrinter(new HPZ6100_60(), cpSystem);
            if (papers != null)
                ctpPapers.AddRange(papers);

            papers = GetNativePapersFromPrinter(new HPZ6200_60(), cpSystem);
            if (papers != null)
                ctpPapers.AddRange(papers);

            papers = GetNativePapersFromPrinter(new QUARORIO.Printers.E9900(), cpSystem);
            if (papers != null)
                ctpPapers.AddRange(papers);

            papers = GetNativePapersFromPrinter(new MimakiJV33(), cpSystem);
            if (papers != null)
                ctpPapers.AddRange(papers);

            papers = GetNativePapersFromPrinter(new MimakiUJF706(), cpSystem);
            if (papers != null)
                ctpPapers.AddRange(papers);

            papers = GetNativePapersFromPrinter(new RolandVs300(), cpSystem);
            if (papers != null)
                ctpPapers.AddRange(papers);

            papers = GetNativePapersFromPrinter(new RolandLEC330(), cpSystem);
            if (papers != null)
                ctpPapers.AddRange(papers);

            return ctpPapers.Distinct().ToList<String>();
        }

        /// <summary>
        /// Gives a newly constructed printer just enough setup to answer media queries: a new
        /// random printer ID and unit ID, both roll and sheet output, a default roll height of
        /// 1500, a 1000 by 1000 sheet maximum, and empty borderless margins.
        /// </summary>
        private static List<string> GetNativePapersFromPrinter(PrinterBase pb, ICPSystem cpSystem)
        {
            //Ad hoc bits from original code, required to offer printer behaviour:
            pb.PrinterID = Guid.NewGuid();
            PrinterTypeSettings settings = new PrinterTypeSettings();
            settings.Unit = Guid.NewGuid();
            settings.HasSheet = true;
            settings.HasRoll = true;
            settings.RollMargins = new OutputTypeRollMargins();
            settings.RollMargins.RollDefaultHeight = 1500d;
            settings.SheetMargins = new OutputTypeSheetMargins();
            settings.SheetMargins.SheetMaxHeight = 1000d;
            settings.SheetMargins.SheetMaxWidth = 1000d;
            settings.HorizontalBorderlessMargins = new OutputTypeHorizontalBorderlessMargins();
            settings.VerticalBorderlessMargins = new OutputTypeVerticalBorderlessMargins();

            // Built from the printer's parts and the system pools of cpSystem, with a new Guid on
            // each call, so each model gets its own environment.
            var pe = PrinterFactoryUtil.CreatePrinterEnvironment(pb.Parts, pb, settings, null,
                string.Empty,
                cpSystem.SystemPools.Units,
                cpSystem.SystemPools.PaperPool,
                cpSystem.SystemPools.PrinterPaperPool,
                cpSystem.SystemPools.PrinterTypePool,
                cpSystem.SystemPools.PrinterPool,
                cpSystem.SystemPools.CaliContainers,
                Guid.NewGuid(),
                cpSystem.Interop);
            // The environment is attached before Media is read, since the native papers come from
            // that media object; a null result is skipped by the caller.
            PrinterFactoryUtil.SetPrinterEnvironment(pe, pb);
            return pb.Media.GetNativePapers();
        }
    }
}
