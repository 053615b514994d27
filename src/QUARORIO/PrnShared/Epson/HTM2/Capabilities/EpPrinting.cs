/*
 * Provides the printing capabilities of one Epson model, built on Printing with a configuration
 * Guid and with EpManufacturer as its manufacturer type. It also offers lookups over the model's
 * papers and print modes.
 */
using System;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnShared.Epson.HTM2.Capabilities
{
    public class EpPrinting : Printing
    {
        /// <summary>
        /// The configuration Guid is parsed from a resource string; new Guid throws FormatException
        /// if that text is not a valid Guid.
        /// </summary>
        public EpPrinting(string modelName)
            : base(modelName, new Guid(Properties.ExternalFiles.PrnConfigEpScs))
        {}

        /// <summary>
        /// Returns the Id of the first paper in Papers order whose BaseMedia equals the argument,
        /// or Guid.Empty when no paper matches.
        /// </summary>
        public Guid GetBaseMediaId(EpPaperBaseMedia baseMedia)
        {
            foreach (ICapPaper value in Papers)
            {
                EpPaper ep = value as EpPaper;
                if (ep.BaseMedia == baseMedia) { return ep.Id; }
            }
            return Guid.Empty;
        }

        #region overridden: constructor, printing
        protected override System.Type ManufacturerType { get { return typeof(EpManufacturer); } }
        #endregion

        public EpPrintMode GetDefaultSettings(ICapPaper paper)
        {
            EpPrintMode ret = null;
            // Each EpPrintMode overwrites ret, so the result is a clone of the last EpPrintMode
            // for the paper. Entries of other types are skipped, and the result is null when there
            // is no EpPrintMode.
            Array.ForEach(GetPrintmodes(paper), pm =>
                                                    {
                                                        EpPrintMode epPm = pm as EpPrintMode;
                                                        if (epPm != null)
                                                        {
                                                            ret = (EpPrintMode)epPm.Clone();
                                                            // BiDir is copied from the source after Clone, so
                                                            // the returned copy carries the source's value no
                                                            // matter what Clone copies.
                                                            ret.BiDir = epPm.BiDir;
                                                        }
                                                    });
            return ret;
        }
    }
}
